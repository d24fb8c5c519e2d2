/*
 * Raises one outfit by one level when the game holds enough of its shards, spending those shards
 * and sending an analytics event. The static method reads the shard count and level from the
 * outfit manager and checks them against the outfit template. If either check fails, it writes a
 * debug log and throws a UnityException, so the game is changed only when both checks pass.
 */
using System.Collections.Generic;
using Miraren.Analytics;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI
{
    public static class OutfitGardenAISubControllerExt
    {
        /// <summary>
        /// Typical [single Authoritative method] for performing action
        /// - Mutates Game
        /// - Throw for errors
        /// - No visual and other sound outcome except logging and analytics
        /// </summary>
        public static void LvlUpOutfit(OutfitGardenAISubController controller, GardenLogicContext context, string outfitTemplateId)
        {
            var game = context.Game;
            var shardCount = game.outfitManager.GetShardCount(outfitTemplateId);
            var lvl = game.outfitManager.GetLvl(outfitTemplateId);
            var outfitTemplate = OutfitTemplate.GetById(outfitTemplateId);
            // The max-level check comes first, so GetShardsToNextLvl runs only after IsAtMaxLvl
            // returns false.
            if (outfitTemplate.IsAtMaxLvl(lvl))
            {
                SkyDebug.Log($"[{nameof(OutfitGardenAISubControllerExt)}].{nameof(LvlUpOutfit)} outfitTemplateId: {outfitTemplateId} lvl: {lvl} is maxed");
                throw new UnityEngine.UnityException($"[{nameof(OutfitGardenAISubControllerExt)}].{nameof(LvlUpOutfit)} is at max lvl. See logs");
            }
            var shardsRequiredForNextLvl = outfitTemplate.GetShardsToNextLvl(lvl);
            if (shardCount < shardsRequiredForNextLvl)
            {
                SkyDebug.Log($"[{nameof(OutfitGardenAISubControllerExt)}].{nameof(LvlUpOutfit)} outfitTemplateId: {outfitTemplateId} lvl: {lvl} has Shards: {shardCount} Need: {shardsRequiredForNextLvl}");
                throw new UnityEngine.UnityException($"[{nameof(OutfitGardenAISubControllerExt)}].{nameof(LvlUpOutfit)} Insufficient Shards. See logs");
            }
            // This spends the shards before the level rises; for example, 12 shards with 10
            // required leaves 2.
            game.ModifyOutfitShardCount(outfitTemplateId, -shardsRequiredForNextLvl);
            game.OutfitLvlUpOnly(outfitTemplateId, 1);
            // lvl was read before the level-up, so lvl + 1 is the new level, and a null id is sent
            // as an empty string.
            SkyAnalyticsSubManager.LogCustomEvent("OutfitCraft", new KeyValuePair<string, object>("outfitId", outfitTemplateId ?? ""), new KeyValuePair<string, object>("level", lvl + 1));
        }
    }
}

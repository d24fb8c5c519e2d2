/*
 * Supplies data and callbacks for the grid of one gear slot. InitializeData builds
 * scroller.TemplateIds, either from every outfit template of the slot across all rarities or from
 * every pet the pet manager returns, and sorts it by a relevance score, highest first.
 * GetCellCount, GetCellPrefab and UpdateChildCell then serve the grid from that list by data
 * index. MakeVisible and GetOutfitCellByOutfitTemplateId find an item through the list or through
 * the active cells. Cell clicks open an outfit or pet info view, or show a message explaining how
 * the outfit unlocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using Miraren.View;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class OutfitScrollerExt
    {
        public static void InitializeData(BaseGame game, BaseGameView gameView, OutfitScroller scroller)
        {
            if (IsPet(scroller.GearSlot) == false)
            {
                List<string> visibleOutfitIds = new List<string>();

                // Rarities are visited in reverse enum order, so before sorting the list is
                // grouped rarity by rarity from the last enum value down. List.Sort is not stable,
                // so this order does not reliably settle ties between equal scores.
                IEnumerable<GearRarity> gearRaritiesDescending = Enumerable.Reverse(EnumUtil.GetValues<GearRarity>());

                foreach (GearRarity rarity in gearRaritiesDescending)
                {
                    List<OutfitTemplate> templates = OutfitTemplate.GetOutfitTemplatesBySlotRarity(scroller.GearSlot, rarity);
                    if (templates == null || templates.Count == 0)
                    {
                        continue;
                    }
                    foreach (OutfitTemplate outfitTemplate in templates)
                    {
                        visibleOutfitIds.Add(outfitTemplate.templateId);
                    }
                }

                visibleOutfitIds.Sort(delegate (string outfitId1, string outfitId2)
                {
                    return OutfitSortComparison(game, outfitId1, outfitId2);
                });

                scroller.TemplateIds = visibleOutfitIds;
            }
            else
            {
                List<string> visiblePetIds = new List<string>();

                // Only pets returned by the pet manager are listed, keyed by their templateId.
                var pets = game.petManager.GetAllPets();
                foreach (Pet pet in pets)
                {
                    visiblePetIds.Add(pet.templateId);
                }

                visiblePetIds.Sort(delegate (string outfitId1, string outfitId2)
                {
                    return PetSortComparison(game, outfitId1, outfitId2);
                });

                scroller.TemplateIds = visiblePetIds;
            }
        }

        public static void OnPostInitialize(BaseGame game, BaseGameView gameView, OutfitScroller scroller)
        {
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, OutfitScroller scroller)
        {
            // Rebuilds by running the scroller's full Initialize again for the same slot, with
            // back: false, whereas the first initialize from OutfitSlotWidget passes true.
            scroller.Initialize(game, gameView, scroller.GearSlot, back: false);
        }

        /// <summary>
        /// An entry matches only when the manager returns an instance whose templateId equals the
        /// argument. An outfit with no instance from outfitManager.Get, or a pet that GetPet does
        /// not return, is never found and only logs a warning.
        /// </summary>
        public static void MakeVisible(BaseGame game, BaseGameView gameView, OutfitScroller scroller, string templateId)
        {
            if (scroller.TemplateIds == null)
            {
                return;
            }
            int dataIndex = -1;
            if (IsPet(scroller.GearSlot) == false)
            {
                for (int i = 0; i < scroller.TemplateIds.Count; i++)
                {
                    string outfitId = scroller.TemplateIds[i];
                    Outfit outfit = game.outfitManager.Get(outfitId);
                    if (outfit?.templateId == templateId)
                    {
                        dataIndex = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < scroller.TemplateIds.Count; i++)
                {
                    string petId = scroller.TemplateIds[i];
                    Pet pet = game.petManager.GetPet(petId);
                    if (pet?.templateId == templateId)
                    {
                        dataIndex = i;
                        break;
                    }
                }
            }
            if (dataIndex < 0)
            {
                SkyDebug.LogWarning("[OutfitScrollerExt].MakeVisible Outfit/pet not found: " + templateId);
                return;
            }

            scroller.enhancedGrid.JumpToMakeDataIndexFullyViewable(dataIndex);
        }

        /// <summary>
        /// Searches only the grid's active cells, using the same instance-based matching as
        /// MakeVisible, and returns null when the item is not in one of those cells.
        /// </summary>
        public static OutfitCellBase GetOutfitCellByOutfitTemplateId(BaseGame game, BaseGameView gameView, OutfitScroller scroller, string templateId)
        {
            var cells = scroller.GetActiveCells();

            foreach (IEnhancedGridCell cell in cells)
            {
                OutfitCellBase outfitCell = cell as OutfitCellBase;
                string outfitId = outfitCell.TemplateId;
                if (IsPet(scroller.GearSlot) == false)
                {
                    Outfit outfit = game.outfitManager.Get(outfitId);
                    if (outfit?.templateId == templateId)
                    {
                        return outfitCell;
                    }
                }
                else
                {
                    Pet pet = game.petManager.GetPet(outfitId);
                    if (pet?.templateId == templateId)
                    {
                        return outfitCell;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Always returns the single outfit cell prefab; a missing list or an out-of-range index is
        /// only logged.
        /// </summary>
        public static Miraren.UI.EnhancedGridCell GetCellPrefab(BaseGame game, BaseGameView gameView, OutfitScroller scroller, int dataIndex)
        {
            if (scroller.TemplateIds == null)
            {
                SkyDebug.LogWarning("[OutfitScrollerExt].GetCellPrefab TemplateIds is null!");
            }
            else if (dataIndex >= scroller.TemplateIds.Count)
            {
                SkyDebug.LogWarning(string.Format("[OutfitScrollerExt].GetCellPrefab dataIndex {0} but count is {1}", dataIndex, scroller.TemplateIds.Count));
            }
            return scroller.outfitCellPrefab;
        }

        public static int GetCellCount(BaseGame game, BaseGameView gameView, OutfitScroller scroller, EnhancedGrid grid)
        {
            // The grid shows zero cells until InitializeData has built the list.
            return scroller.TemplateIds?.Count ?? 0;
        }

        /// <summary>
        /// Cells are recycled, so onClick is reset before a handler is added. Without the reset,
        /// each update would stack another handler and a click would fire the handlers of earlier
        /// data indices as well.
        /// </summary>
        public static void UpdateChildCell(BaseGame game, BaseGameView gameView, OutfitScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
        {
            OutfitCellBase outfitCell = cell as OutfitCellBase;
            outfitCell.Initialize(game, gameView, scroller.TemplateIds[dataIndex]);

            outfitCell.onClick = null;
            if (IsPet(scroller.GearSlot) == false)
            {
                outfitCell.onClick += (templateId) =>
                {
                    OnCellClick(game, gameView, templateId);
                };
            }
            else
            {
                outfitCell.onClick += (petTemplateId) =>
                {
                    OnPetCellClick(game, gameView, petTemplateId);
                };
            }
        }

        /// <summary>
        /// Opens the info view when the outfit is owned (level 0 or more), has shards, or the
        /// garden number has reached a non-negative unlockMainChap (&amp;&amp; binds before ||). A
        /// negative unlockMainChap means an event unlock. Otherwise both numbers are shown
        /// one-based: with unlockMainChap 4 and GardenNum 2, the message receives 5 and 3.
        /// </summary>
        private static void OnCellClick(BaseGame game, BaseGameView gameView, string outfitId)
        {
            int currentGardenNum = game.playerStatsManager.GetPlayerStat(PlayerStat.GardenNum, 0);
            OutfitTemplate template = OutfitTemplate.GetById(outfitId);
            int ownedOutfitLvl = game.outfitManager.GetLvl(outfitId);
            int shardCount = game.outfitManager.GetShardCount(outfitId);
            if (ownedOutfitLvl >= 0 || shardCount > 0 || template.unlockMainChap >= 0 && currentGardenNum >= template.unlockMainChap)
            {
                UIOutfitInfoButtonExt.OpenOutfitInfoView(game, gameView, outfitId);
            }
            else if (template.unlockMainChap < 0)
            {
                MetaManager.instance.view.GetSubView<Miraren.View.SystemTextSubView>().ShowSystemText(ScriptLocalization.Garden.UnlocksWithEvent);
            }
            else
            {
                string message = (string)new Miraren.Localize.StringParamLoc(ScriptLocalization.Garden.UnlocksAtGardenNum, template.unlockMainChap + 1, currentGardenNum + 1);
                MetaManager.instance.view.GetSubView<Miraren.View.SystemTextSubView>().ShowSystemText(message);
            }
        }

        private static void OnPetCellClick(BaseGame game, BaseGameView gameView, string petTemplateId)
        {
            // Loads the pet info prefab, creates it in the overlay sub-view, initializes it with
            // template-only off and the pet instance (if any), then opens it.
            SkyDebug.Log("[OutfitScrollerExt].OnPetCellClick [" + petTemplateId + "]");

            // open pet info
            Miraren.SkyAssetPrefab viewPrefab = new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Asset_Preload, new string[2] { "units/pets/prefabs", "UIPetInfoView" });
            OverlaySubView subView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            UIPetInfoView infoView = subView.Create<UIPetInfoView>(viewPrefab);

            Pet pet = game.petManager.GetPet(petTemplateId);
            infoView.Initialize(game, gameView, petTemplateId, false, pet);
            subView.Open(infoView);
        }

        private static bool IsPet(GearSlot slot)
        {
            return slot == GearSlot.Pet;
        }

        /// <summary>
        /// Returns score2 minus score1, so the higher score sorts first; identical ids
        /// short-circuit to 0.
        /// </summary>
        public static int OutfitSortComparison(BaseGame game, string outfitId1, string outfitId2)
        {
            if (outfitId1 == outfitId2)
            {
                return 0;
            }
            int outfit1Score = GetOutfitCompareScore(game, outfitId1);
            int outfit2Score = GetOutfitCompareScore(game, outfitId2);
            return outfit2Score - outfit1Score;
        }

        /// <summary>
        /// The score is (rarity + 4) times a tier factor. The factors are 100,000,000 for equipped,
        /// 10,000,000 for unlocked, 2,000,000 for a first unlock that is available, 200,000 for a
        /// level-up that is available, and 30,000 for a reached unlock chapter. Everything else
        /// gets 3,000 plus either 500 for event unlocks or 2,000 minus the chapter, so earlier
        /// chapters come first. With rarity value 1, unlocked and level 3, the score is 5 ×
        /// 10,000,000 + 4 = 50,000,004.
        /// </summary>
        private static int GetOutfitCompareScore(BaseGame game, string outfitId)
        {
            OutfitTemplate outfitTemplate = OutfitTemplate.GetById(outfitId);
            int currentGardenNum = game.playerStatsManager.GetPlayerStat(PlayerStat.GardenNum, 0);

            int compareScore = (int)outfitTemplate.rarity + 4;

            int avatarIndex;
            if (game.avatarManager.IsOutfitEquipped(outfitId, out avatarIndex) == true)
            {
                compareScore *= 100000000;
            }
            else if (game.outfitManager.IsOutfitUnlocked(outfitId) == true)
            {
                compareScore *= 10000000;
            }
            else if (game.outfitManager.IsCanLevelUp(outfitId) == true && game.outfitManager.GetLvl(outfitId) < 0)
            {
                compareScore *= 2000000;
            }
            else if (game.outfitManager.IsCanLevelUp(outfitId) == true)
            {
                compareScore *= 200000;
            }
            else if (currentGardenNum >= outfitTemplate.unlockMainChap && outfitTemplate.unlockMainChap >= 0)
            {
                compareScore *= 30000;
            }
            else
            {
                compareScore *= 3000;
                if (outfitTemplate.unlockMainChap < 0)
                {
                    compareScore += 500;
                }
                else
                {
                    compareScore += 2000 - outfitTemplate.unlockMainChap;
                }
            }

            // The level plus one is added in every tier; a locked outfit at level -1 adds 0.
            compareScore += game.outfitManager.GetLvl(outfitId) + 1;

            return compareScore;
        }

        /// <summary>
        /// Uses the same higher-score-first ordering as the outfit comparison.
        /// </summary>
        private static int PetSortComparison(BaseGame game, string outfitId1, string outfitId2)
        {
            if (outfitId1 == outfitId2)
            {
                return 0;
            }
            int outfit1Score = GetPetCompareScore(game, outfitId1);
            int outfit2Score = GetPetCompareScore(game, outfitId2);
            return outfit2Score - outfit1Score;
        }

        /// <summary>
        /// An equipped pet gains 100,000,000 plus 1,000,000 per avatar index. Every pet then gains
        /// tier × 100,000 + 1, and 100 per position in the pet manager's list when that index is
        /// non-negative. A tier 3 pet at index 2 equipped on avatar 1 scores 100,000,000 +
        /// 1,000,000 + 300,001 + 200 = 101,300,201.
        /// </summary>
        private static int GetPetCompareScore(BaseGame game, string petId)
        {
            UnitTemplate petTemplate = UnitTemplate.GetUnitById(petId);

            int compareScore = 0;

            int avatarIndex;
            if (game.avatarManager.IsPetEquipped(petId, out avatarIndex) == true)
            {
                compareScore += 100000000 + 1000000 * avatarIndex;
            }

            Pet pet = game.petManager.GetPet(petId);
            int petTier = pet?.tier ?? 0;

            compareScore += petTier * 100000 + 1;

            int petIndex = game.petManager.GetPetIndex(petId);
            if (petIndex >= 0)
            {
                compareScore += petIndex * 100;
            }

            return compareScore;
        }
    }
}

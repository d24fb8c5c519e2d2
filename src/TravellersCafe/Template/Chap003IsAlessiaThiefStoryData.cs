/*
 * Defines a chef-only story project. Its base receives the title, a stars reward, completion
 * chests and the campfire decor slot name. TellStory moves to the cafe room and waits for
 * scrolling to stop, then plays three awaited chef dialogs. A photo overlay is opened after the
 * first dialog and closed after the second, so the photo is shown only while the crying lines
 * play.
 */
using System.Collections;

using UnityEngine;

using I2.Loc;

using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;

using Miraren.TravellersCafe.View;



namespace Miraren.TravellersCafe.Template
{
    public class Chap003IsAlessiaThiefStoryData : LogicProjectStoryData {
        public Chap003IsAlessiaThiefStoryData() : base(
            ScriptLocalization.Story_Chap003_IsAlessiaThief.A_Title,
            rewardChests: new [] { LootData.Chest.ChestStars(925) },
            completionChests: new [] { LootData.Chest.ChestAcorn(747), LootData.Chest.ChestNail(1) },
            lootIconSkinPrefab: null,
            decorSlotDataName: "CafeCampfireDecorSlotData",
            completionVisitChests: null
        ) { }


        /// <summary>
        /// Each step waits for the one before it through yield return, so the overlay's open and
        /// close are tied to the dialog order and not to set times.
        /// </summary>
        public override IEnumerator TellStory(GameLogicContext context) {
            var tutView = context.view.GetSubView<TutorialSubView>();
            
            var roomsView = context.view.GetSubView<RoomsSubView>();
            
            // The coroutine yields every frame until the room scroller stops, so the first line
            // does not appear while the view is still moving to the cafe room.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsView.roomScroller.isScrolling) yield return null;
            
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_IsAlessiaThief.B_ChefDidYouSteal
                    )),
                true
            );

            // The photo prefab is loaded from Resources by folder and prefab name, and both
            // strings must match the asset.
            SkyAssetPrefab photoSkinPrefab = new SkyAssetPrefab(AssetLoadType.Resources,
                "cutscenes/chap003/prefabs", "Chap003IsAlessiaThief_PhotoOverlay"
            );

            var photoOverlay = MonoBehaviourSingleton<UI.MetaUI.UIOverlayController>
                .instance.CreateOverlay<UI.MetaUI.UIOverlay>
                    (photoSkinPrefab);
            photoOverlay.Open();

            // Half a second of scaled time separates the overlay opening from the crying dialog.
            yield return new WaitForSeconds(0.5f);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_CRY, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_IsAlessiaThief.C_ChefHardTime,
                        ScriptLocalization.Story_Chap003_IsAlessiaThief.D_ChefCatWoman
                    )),
                true
            );
            
            // The null-conditional close skips the call if the overlay reference is null. The
            // final dialog then plays with the photo gone.
            photoOverlay?.Close();
            
            // The final message carries three localized lines in the chef's default sprite, and
            // the coroutine ends once it returns.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_IsAlessiaThief.E_ChefSlap,
                        ScriptLocalization.Story_Chap003_IsAlessiaThief.F_ChefTrust,
                        ScriptLocalization.Story_Chap003_IsAlessiaThief.G_ChefSanctuary
                    )),
                true
            );
        }
    }
}

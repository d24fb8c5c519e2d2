/*
 * Defines a Nina story project: its constructor passes the title and chests to the base, with
 * Nina's unit data as the loot icon skin and no decor slot. TellStory moves to the cafe room and
 * waits for the room scroller to stop. It then runs three awaited dialog sequences between Nina
 * and the chef. A photo overlay is opened before the middle sequence and closed after it, so the
 * photo appears only while Nina's one-line message shows.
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
    public class Chap003BestRoomieStoryData : LogicProjectStoryData {
        /// <summary>
        /// Unlike the chapter projects that name a decor slot, this one passes null for it and
        /// gives a unit data name as the loot icon skin prefab.
        /// </summary>
        public Chap003BestRoomieStoryData() : base(
            ScriptLocalization.Story_Chap003_BestRoomie.A_Title,
            rewardChests: new [] { LootData.Chest.ChestStars(425) },
            completionChests: new [] { LootData.Chest.ChestAdSkipTix(1) },
            lootIconSkinPrefab: "NinaSpecialUnitData",
            decorSlotDataName: null,
            completionVisitChests: null
        ) { }


        /// <summary>
        /// The coroutine is run from outside and resumes after each yield, so the order of the
        /// dialogs and the overlay calls below is the order the player sees them.
        /// </summary>
        public override IEnumerator TellStory(GameLogicContext context) {
            var tutView = context.view.GetSubView<TutorialSubView>();
            
            var roomsView = context.view.GetSubView<RoomsSubView>();
            
            // The coroutine yields every frame until the scroller stops, so the dialog never opens
            // while the room is still moving. If the scroll never ends, the story stays here.
            context.game.SetCurRoomId(CoreGameSettings.GetSettings().cafeRoomId);
            while (roomsView.roomScroller.isScrolling) yield return null;
            
            // One sequence with four messages, alternating Nina on the left and the chef on the
            // right. Nina's messages use the Create overload that takes no sprite constant, while
            // the chef's choose the think sprite and then the default one.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "NinaSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_BestRoomie.B_NinaMustBeGino,
                        ScriptLocalization.Story_Chap003_BestRoomie.C_NinaFlirt
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_THINK, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_BestRoomie.D_ChefErrr
                    ), 
                    DialogMessage.Create(
                        "NinaSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_BestRoomie.E_NinaBouncy
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_DEFAULT, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_BestRoomie.F_ChefYouKnowHer,
                        ScriptLocalization.Story_Chap003_BestRoomie.G_ChefWhere
                    )
                ),
                true
            );

            // The photo prefab is found under Resources by this folder and prefab name. A renamed
            // or moved asset must be matched here.
            SkyAssetPrefab photoSkinPrefab = new SkyAssetPrefab(AssetLoadType.Resources,
                "cutscenes/chap003/prefabs", "Chap003BestRoomie_PhotoOverlay"
            );

            var photoOverlay = MonoBehaviourSingleton<UI.MetaUI.UIOverlayController>
                .instance.CreateOverlay<UI.MetaUI.UIOverlay>
                    (photoSkinPrefab);
            photoOverlay.Open();

            // Gives the opened overlay half a second of scaled time before the next dialog starts.
            yield return new WaitForSeconds(0.5f);

            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "NinaSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_BestRoomie.H_NinaBesties
                    )),
                true
            );
            
            // The overlay is closed before the closing sequence, so the last exchange plays
            // without the photo.
            photoOverlay.Close();
            
            // Nina's message carries three localized lines, and the chef then answers with the cry
            // sprite.
            yield return TutorialSubViewController.FullFigureDialog(context.game, context.view, tutView,
                DialogSequence.Create(
                    DialogMessage.Create(
                        "NinaSpecialUnitData", UnitSpeechBubble.Position.Left,
                        ScriptLocalization.Story_Chap003_BestRoomie.I_NinaSorry,
                        ScriptLocalization.Story_Chap003_BestRoomie.J_NinaPacking,
                        ScriptLocalization.Story_Chap003_BestRoomie.K_NinaWantIt  
                    ),
                    DialogMessage.Create(
                        "ChefStaffUnitData", UnitUtil.STAFF_SPRITE_CHEF_CRY, UnitSpeechBubble.Position.Right,
                        ScriptLocalization.Story_Chap003_BestRoomie.L_ChefYes
                    )
                ),
                true
            );
        }
    }
}

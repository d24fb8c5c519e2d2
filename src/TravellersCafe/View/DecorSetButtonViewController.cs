/*
 * Drives the decor-set button for the current room. When the room has no active set the button is
 * hidden. Otherwise it shows the set name, a thumbnail of one chosen decor, and a bar of unlocked
 * items over total items. OnRefresh and room changes both rebuild it through OnInitialize; on a
 * room change the button slides up, is rebuilt while raised, then slides back. A click opens the
 * set overlay, and a set-claimed event only fires an animator trigger.
 */
using System.Collections;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Core;
using DG.Tweening;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View
{
    public static class DecorSetButtonViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, DecorSetButtonView buttonView)
        {
            string roomId = game.CurRoomId;
            string curDecorSetId = game.GetCurDecorSetByRoomId(roomId);
            // With no active set for this room there is nothing to show, so the button is hidden
            // and the rest is skipped.
            if (string.IsNullOrEmpty(curDecorSetId))
            {
                buttonView.button.gameObject.SetActive(false);
            }
            else
            {
                buttonView.button.gameObject.SetActive(true);

                var settings = CoreGameSettings.GetSettings();
                var decorSet = DecorSetData.GetDecorSetDataById(curDecorSetId);

                //init thumbnail
                buttonView.anchorThumbnail.RemoveChild();
                // Each of the three known rooms maps to one slot whose decor in the set becomes
                // the thumbnail; any other room leaves null and gets no thumbnail.
                string decorSlotId = null;
                if (roomId == settings.cafeRoomId)
                {
                    decorSlotId = settings.cafeTruckDecorSlotId;
                }
                else if (roomId == settings.bakeryRoomId)
                {
                    decorSlotId = settings.bakeryWindmillDecorSlotId;
                }
                else if (roomId == settings.campRoomId)
                {
                    decorSlotId = settings.campTent1DecorSlotId;
                }

                DecorSetItem[] items = game.GetDecorSetItems(curDecorSetId);
                int numItems = items.Length;
                
                int numUnlocked = 0;
                bool hasThumbnail = false;
                foreach (var decorSetItem in items)
                {
                    // hasThumbnail limits the thumbnail to the first matching item, while the loop
                    // still visits every item to count unlocks.
                    if (!hasThumbnail && !string.IsNullOrEmpty(decorSlotId) && decorSetItem.decorSlotId == decorSlotId)
                    {
                        var decorData = DecorData.GetDecorById(decorSetItem.decorId);
                        buttonView.anchorThumbnail.SetPrefab(decorData.decorThumbnailPrefab);
                        buttonView.anchorThumbnail.AddChild();
                        hasThumbnail = true;
                    }
                    
                    if (game.IsDecorUnlocked(decorSetItem.decorId))
                    {
                        numUnlocked++;
                    }
                }

                buttonView.setNameText.SetText(decorSet.name);
                
                //progress bar
                buttonView.progressBar.UpdateMaxValue(0, numItems);
                buttonView.progressBar.UpdateValue(0, numUnlocked);

            }


        }

        /// <summary>
        /// A refresh is a full rebuild through OnInitialize.
        /// </summary>
        public static void OnRefresh(CoreGame game, CoreGameView gameView, DecorSetButtonView buttonView)
        {
            OnInitialize(game, gameView, buttonView);
        }
        
        public static void OnButtonClick(CoreGame game, CoreGameView gameView, DecorSetButtonView buttonView)
        {
            var decorSetOverlay = UIOverlayController.instance.CreateOverlay<DecorSetOverlay>(buttonView.decorSetOverlayPrefab);
            // The room id is read at click time, so the overlay opens for the room that is current
            // when the player clicks.
            decorSetOverlay.Initialize(game, gameView, game.CurRoomId);
            decorSetOverlay.Open();
        }

        public static void OnModelEventCurRoomUpdated(CoreGame game, CoreGameView gameView, DecorSetButtonView buttonView, ModelEventCurRoomUpdatedData eventData)
        {
           // The coroutine runs on the button view, so it stops if that view is disabled or
           // destroyed.
           buttonView.StartCoroutine(HandleModelEventCurRoomUpdated(game, gameView, buttonView, eventData));
        }

        /// <summary>
        /// The button moves up 220 local units over 0.1 s, and the content is rebuilt only once
        /// that tween completes, so the swap happens while the button is raised. It then returns to
        /// 0 over 0.4 s without being awaited.
        /// </summary>
        private static IEnumerator HandleModelEventCurRoomUpdated(CoreGame game, CoreGameView gameView, DecorSetButtonView buttonView, ModelEventCurRoomUpdatedData eventData)
        {
            //extend button
            var extendTween = buttonView.button.transform.DOLocalMoveY(220f, 0.1f).SetEase(Ease.InOutQuad).Play();
            yield return extendTween.WaitForCompletion();
            
            OnInitialize(game, gameView, buttonView);
            
            //retract button
            buttonView.button.transform.DOLocalMoveY(0, 0.4f).SetEase(Ease.InOutQuad).Play();
        }

        public static void OnModelEventDecorSetClaimed(CoreGame game, CoreGameView gameView, DecorSetButtonView buttonView, ModelEventDecorSetClaimedData eventData)
        {
            // Only plays the animation; the set data is not rebuilt here.
            buttonView.anim.SetTrigger("RewardClaimed");
        }
    }
}

using System.Collections;
using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View;
using UnityEngine;
using Miraren.BattlePop.GameStateManagement;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.Buff
{
    /// <summary>
    /// Counts down the shared ad-skip time stored on the promoter staff and keeps the HUD badge in
    /// step with it.
    /// </summary>
    public class BuffSkipAdsBySec : Buff
    {
        private float timeTillNextUpdate = 0f;
        public BuffSkipAdsBySec()
        {
        }

        public override void OnBuffUpdate(GameLogicContext context, long ownerInstanceId, float deltaTime)
        {
            var owner = context.game.GetUnitByInstanceId(ownerInstanceId);
            var staff = context.game.staffManager.Get(owner.templateId);
            
            var remainingTime = GetSkipAllAdsSec(staff);
            remainingTime -= deltaTime;
            // Clamped at zero so the stored value never goes negative.
            remainingTime = Mathf.Max(0, remainingTime);
            SetSkipAllAdsSec(staff, remainingTime);

            timeTillNextUpdate -= deltaTime;
            // HUD checks run about once per 0.75 to 1 second, while the countdown itself runs
            // every frame.
            if (timeTillNextUpdate > 0f) return;
            timeTillNextUpdate = Random.Range(0.75f, 1f);
            
            if (staff == null) return;
            var nowSec = (long)ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();

            HeadsUpDisplaySubView hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
            
            if (remainingTime > 0f)
            {
                if (hudView.anchorBuffNotify.hasChild)
                {
                    // Only one buff badge fits the anchor; another buff's badge is removed and
                    // this one is added on a later check.
                    if (hudView.anchorBuffNotify.GetChild<HudNotificationView>().Id != GetType().Name)
                    {
                        SkyDebug.LogError("[BuffSkipAdsBySec].OnBuffUpdate: Already showing a different buff notification. Removing it now");
                        hudView.anchorBuffNotify.RemoveChild();
                    }
                }
                else
                {
                    hudView.anchorBuffNotify.SetPrefab(new SkyAssetPrefab(AssetLoadType.CoreGameRelativeLoad, "coregame/buffs/prefabs", "Notify_BuffSkipAds"));
                    // The badge is given an absolute end time: with 90.4 seconds left it ends at
                    // now plus 90.
                    hudView.anchorBuffNotify.AddOrGetChild<HudNotificationView>().Initialize(context.game, context.view, GetType().Name, nowSec + MathUtil.RoundToLong((double)remainingTime), false);
                    hudView.StartCoroutine(WaitAndActivateNotification(context));
                }
            }
            else
            {
                if (hudView.anchorBuffNotify.hasChild && hudView.anchorBuffNotify.GetChild<HudNotificationView>().Id == GetType().Name)
                {
                    hudView.anchorBuffNotify.RemoveChild();
                }
            }
        }

        /// <summary>
        /// Keeps the new badge hidden until loading ends and no overlay is in front, then shows it
        /// half a second later.
        /// </summary>
        private IEnumerator WaitAndActivateNotification(GameLogicContext context)
        {
            var hudView = context.view.GetSubView<HeadsUpDisplaySubView>();
            
            if (!hudView.anchorBuffNotify.hasChild) yield break;
            hudView.anchorBuffNotify.child.gameObject.SetActive(false);
            while(GameStateManager.instance.isLoading || MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null)
            {                
                yield return null;
            }
            
            yield return new WaitForSeconds(0.5f);
            hudView.anchorBuffNotify.child.gameObject.SetActive(true);
        }

        public static void AddSkipAllAdsSec(CoreGame game, int sec)
        {
            var nowSec = (long) ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            
            // Ad-skip time is always stored on the promoter staff, whichever staff grants it.
            Staff staff = game.staffManager.Get("PromoterStaffUnitData");
            var lastTime = GetSkipAllAdsSec(staff);
            // Time adds on top of what remains, so 40 seconds left plus 60 gives 100.
            lastTime = Mathf.Max(0f, lastTime) + sec;
            
            SetSkipAllAdsSec(staff, lastTime);
        }

        public static bool IsSkipAllAds(CoreGame game)
        {
            Staff staff = game.staffManager.Get("PromoterStaffUnitData");
            return staff != null && GetSkipAllAdsSec(staff) > 0f;
        }

        public static float GetSkipAllAdsSec(Staff owner)
        {
            float skipAllAdsSec = owner.GetDataValue("BuffPromoter.SkipAllAdsUnixSec", 0f);
            if (skipAllAdsSec <= 0f)   
                return 0f;
            return skipAllAdsSec;
        }
        
        static private void SetSkipAllAdsSec(Staff owner, float sec)
        {
            owner.SetDataValue("BuffPromoter.SkipAllAdsUnixSec", sec);
        }
    }
}

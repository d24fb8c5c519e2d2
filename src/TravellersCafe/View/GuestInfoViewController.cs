/*
 * Fills a guest info panel with the guest detail, a share button for unlocked guests, a buff
 * description, and unlock requirements for locked guests. Text entries come from two pools,
 * bonusTextPool and reqTextPool. These are released before refilling or on unload, so repeated
 * initialization does not pile up entries. The share button sends a screenshot with localized
 * text.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.EventsData;
using Miraren.UI.MetaUI;
using DG.Tweening;
using I2.Loc;

namespace Miraren.TravellersCafe.View
{
    public static class GuestInfoViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, GuestInfoView infoView, string guestId)
        {
            UnitData unitData = UnitData.GetUnitById(guestId);
            // A guestIndex of 0 or less means the unit is not a valid guest; the method returns
            // before touching the view, so the panel keeps its earlier contents.
            if (unitData.guestIndex <= 0)
            {
                //not valid guest
                return;
            }

            infoView.guestInfo?.Initialize(game, gameView, guestId);
            
            bool isGuestUnlocked = game.IsGuestUnlocked(guestId);
            
            //share button
            infoView.shareButton?.gameObject.SetActive(isGuestUnlocked && ConfigUtil.GetIsShowShareButton());

            //buff desc
            infoView.bonusTextPool.ReleaseAll();
            if (!string.IsNullOrEmpty(unitData.buffId))
            {
                var dynamicTooltip = TravellersCafe.Buff.BuffManagerCore.GetDynamicTooltip(unitData.buffId);
                if (dynamicTooltip != null)
                {
                    string dynamicDesc = dynamicTooltip.ToDynamicString(DynamicTooltip.CreateContext(null, 1, 1));
                    // Only a non-empty description adds an entry from the pool.
                    if (!string.IsNullOrEmpty(dynamicDesc))
                    {
                        var descView = infoView.bonusTextPool.Get<UIDescriptionView>();
                        descView.descText?.SetText(dynamicDesc);
                    }
                }
            }

            //unlock requirements
            if (!isGuestUnlocked)
            {
                // Only GuestUnitData carries unlock requirements; for any other unit type null is
                // passed on.
                LootData.Chest[] unlockRequirements = null;
                if (unitData is GuestUnitData)
                {
                    unlockRequirements = ((GuestUnitData) unitData).unlockRequirements;
                }
                ViewUtil.DisplayUnlockRequirements(game, unlockRequirements, infoView.reqTextPool);
            }
            else
            {
                // An unlocked guest shows no requirement lines.
                infoView.reqTextPool.ReleaseAll();
            }
        }

        public static void OnUnload(CoreGame game, CoreGameView gameView, GuestInfoView infoView)
        {
            infoView.guestInfo?.Unload();
            infoView.reqTextPool?.ReleaseAll();
        }

        public static void SetIsInteractable(CoreGame game, CoreGameView gameView, GuestInfoView infoView, bool isInteractable)
        {
            infoView.widget.interactable = isInteractable;
        }

        public static void OnShareButtonClick(CoreGame game, CoreGameView gameView, GuestInfoView infoView)
        {
            // The share text combines a localized string with the download link taken from the AB
            // test data.
            MetaManager.instance.GetSubManager<SocialShareSubManager>()
                .ShareScreenshotWithText(new StringParamLoc(ScriptLocalization.Social.Share, ABTestManager.instance.GetData().downloadLink));
        }
    }
}

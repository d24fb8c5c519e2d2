/*
 * Runs the outfit-crafting tutorial. It triggers when no other guide is running, the outfit gear
 * feature is on, this guide is not completed, some outfit has enough shards, the garden view is
 * shown and no overlay is open. ExecuteGuide is a coroutine that leads the player from the HUD
 * gear button to the outfit customize overlay, then to the ready outfit's cell, then to the
 * upgrade button in its info overlay and finally to the equip button. Before each step it waits
 * until the expected overlay is in front. Input is locked during the scripted steps, and each exit
 * taken after the lock releases it. OnDone marks the guide completed only once some avatar slot
 * holds an outfit.
 */
using I2.Loc;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.Util;
using Miraren.Util.Config;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	public class GuideAICraftOutfitTutorialSubController : TutorialGuideAISubController
	{
		public const string TUTORIAL_ID = "CraftOutfit";
		public override string GetGuideId()
		{
			return TUTORIAL_ID;
		}

		/// <summary>
		/// Returns the id of the first outfit, in the manager's iteration order, whose level is
		/// below zero and whose shards reach GetShardsToNextLvl for that level. Ids with no
		/// template are skipped, and null means none qualifies. Both the trigger and ExecuteGuide
		/// call it, so the outfit used in the walkthrough is found again from the current state.
		/// </summary>
		string GetOutfitReadyForCrafting(GardenGame game)
		{
			foreach (var ele in game.outfitManager.outfits)
			{
				var t = OutfitTemplate.GetById(ele.Key);
				if (t == null)
					continue;
				var o = ele.Value;
				bool isOk = (o.lvl < 0  && o.lvl < 0 && o.shards >= t.GetShardsToNextLvl(o.lvl));
				if (isOk)
				{
					return ele.Key;
				}
			}
			return null;
		}
		public override bool IsTriggerWhenEnabled(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			return string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId) &&
				ConfigUtilExt.IsGear_Outfit() &&
				!gardenContext.Game.guideManager.completedGuideIds.Contains(GetGuideId()) &&
				!string.IsNullOrEmpty(GetOutfitReadyForCrafting(gardenContext.Game)) &&
				gardenContext.View.IsViewDisplayed &&
				MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetOpenedOverlayCount() == 0;
		}
		/// <summary>
		/// Picks the first slot, in the order Body, Head, Hand, that has at least one gear id, and
		/// returns NA when all three are empty.
		/// </summary>
		GearSlot GetTargetSlot(GardenGame gardenGame)
		{
			if (gardenGame.gearManager.GetGidsBySlot(GearSlot.Body).Count > 0)
			{
				return GearSlot.Body;
			}
			if (gardenGame.gearManager.GetGidsBySlot(GearSlot.Head).Count > 0)
			{
				return GearSlot.Head;
			}
			if (gardenGame.gearManager.GetGidsBySlot(GearSlot.Hand).Count > 0)
			{
				return GearSlot.Hand;
			}
			return GearSlot.NA;
		}
		/// <summary>
		/// True when any of the three outfit ids on either avatar is non-empty.
		/// </summary>
		bool IsGearEquipped(GardenGame gardenGame)
		{
			return
				!string.IsNullOrEmpty(gardenGame.avatarManager.you.oHandId) 
				|| !string.IsNullOrEmpty(gardenGame.avatarManager.you.oBodyId) 
				|| !string.IsNullOrEmpty(gardenGame.avatarManager.you.oHeadId) 
				|| !string.IsNullOrEmpty(gardenGame.avatarManager.partner.oHeadId) 
				|| !string.IsNullOrEmpty(gardenGame.avatarManager.partner.oBodyId) 
				|| !string.IsNullOrEmpty(gardenGame.avatarManager.partner.oHandId);
		}
		public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			var playerHudSubView = gardenContext.View.GetSubView<HeadsUpDisplaySubView>();
			var buttonView = playerHudSubView.GetButton<GearHudButton>();
			var tutorialView = MetaManager.instance.view.GetSubView<Miraren.AdorableGarden.View.TutorialSubView>().TutorialView;
			bool isClicked = false;
			// Points at the HUD gear button. The hand is dismissed if the garden view is hidden or
			// an overlay is open, and the callback records whether the tap succeeded.
			yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
				() => buttonView.button,
				new TutorialViewExt.Placement(new Vector2(0, 55f), 110f),
				null,
				()=> !gardenContext.View.IsViewDisplayed || ViewUIUtil.IsHaveOverlayOpen(),
				(isSuccess) => isClicked = isSuccess);

			if (!isClicked)
				yield break;

			var overlaySubView = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
			// Polls once per frame until the customize overlay is in front, because the tap only
			// starts opening it.
			while (overlaySubView.GetFrontOverlay() is not OutfitCustomizeView)
			{
				yield return null;
			}

			tutorialView.StartInputLock();

			SkyDebug.LogWarning($"[We're open!]");
			yield return tutorialView.ShowSpeechDialog(yardContext.Game, yardContext.View, new DialogSequence()
				.Msg( "AvatarYouUnitTemplate", Miraren.UI.UISpeechDialog.Position.UpperLeft, "Guide/CraftOutfit/A_EnoughShards"));

			var outfitCustomizeView = overlaySubView.GetFrontOverlay() as OutfitCustomizeView;
			var tgtOutfit = GetOutfitReadyForCrafting(gardenContext.Game);
			var t = OutfitTemplate.GetById(tgtOutfit);
			GearSlot tgtSlot = t.slot;
			// A slot of NA has no tab to open, so the guide stops here and releases the lock taken
			// above.
			if (tgtSlot == GearSlot.NA)
			{
				tutorialView.EndInputLock();
				yield break;
			}

			outfitCustomizeView.outfitTabWidget.SetTab(tgtSlot);
			// Waits one frame after switching tabs before reading the tab widget, then waits for
			// its scroller to initialize so the target cell can be scrolled into view and looked
			// up.
			yield return null;
			var outfitWidget = outfitCustomizeView.outfitTabWidget.GetTab(tgtSlot);
			while (!outfitWidget.scroller.IsInitialized)
			{
				yield return null;
			}
			OutfitScrollerExt.MakeVisible(gardenContext.Game, gardenContext.View, outfitWidget.scroller, tgtOutfit);
			var gearCell = OutfitScrollerExt.GetOutfitCellByOutfitTemplateId(gardenContext.Game, gardenContext.View, outfitWidget.scroller, tgtOutfit) as OutfitCell;
			// With no cell for the outfit there is nothing to point at, so the guide ends and
			// unlocks input.
			if (gearCell == null)
			{
				tutorialView.EndInputLock();
				yield break;
			}
			isClicked = false;
			// The hand over the outfit cell is cancelled if the overlay closes or the slot's tab
			// stops being displayed.
			yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View,
				() => gearCell.button,
				new TutorialViewExt.Placement(new Vector2(0, 55f), 110f),
				null,
				() => !outfitCustomizeView.IsOpen || !outfitCustomizeView.outfitTabWidget.GetTab(tgtSlot).IsDisplayed,
				(isSuccess) => isClicked = isSuccess);

			if (!isClicked)
			{
				tutorialView.EndInputLock();
				yield break;
			}

			while (overlaySubView.GetFrontOverlay() is not OutfitInfoView)
			{
				yield return null;
			}
			// Captured once so that the upgrade hand and the equip hand both target this same info
			// overlay.
			OutfitInfoView gearInfoView = overlaySubView.GetFrontOverlay() as OutfitInfoView;
			isClicked = false;

			yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View, 
				() => gearInfoView.upgradeButton, 
				new TutorialViewExt.Placement(new Vector2(0, 25f), 110f),
				null,
				() => overlaySubView.GetFrontOverlay() is not OutfitInfoView,
				(isSuccess) => isClicked = isSuccess);

			if (!isClicked)
			{
				tutorialView.EndInputLock();
				yield break;
			}

			yield return tutorialView.ShowSpeechDialog(yardContext.Game, yardContext.View, new DialogSequence()
				.Msg("AvatarYouUnitTemplate", Miraren.UI.UISpeechDialog.Position.UpperLeft, "Guide/CraftOutfit/B_Wear"));


			// Cancelled as soon as the info overlay leaves the front.
			yield return tutorialView.ShowTappingHand(gardenContext.game, gardenContext.View, () => gearInfoView.equipYouButton,
				new TutorialViewExt.Placement(new Vector2(0, 25f), 110f),
				null,
				() => overlaySubView.GetFrontOverlay() is not OutfitInfoView,
				(isSuccess) => isClicked = isSuccess);

			// Input is released before waiting so the player can close the info overlay; the lock
			// is taken again only for the closing dialogs.
			tutorialView.EndInputLock();

			while (overlaySubView.GetFrontOverlay() is OutfitInfoView)
			{
				yield return null;
			}

			tutorialView.StartInputLock();
			yield return tutorialView.ShowSpeechDialog(yardContext.Game, yardContext.View, new DialogSequence()
				.Msg("AvatarYouUnitTemplate", Miraren.UI.UISpeechDialog.Position.UpperLeft, "Guide/CraftOutfit/C_PassiveEffects")
				.Msg( "AvatarPartnerUnitTemplate", Miraren.UI.UISpeechDialog.Position.UnderRight, "Guide/CraftOutfit/D_DressFreely"));
			tutorialView.EndInputLock();
		}

		public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
		{
			// Completion needs an equipped outfit. Otherwise the id stays out of completedGuideIds
			// and the trigger can fire again.
			if (IsGearEquipped(coreContext.Game))
			{
				coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
			}
		}
	}
}

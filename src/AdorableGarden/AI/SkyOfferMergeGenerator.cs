/*
 * Base for store offers tied to one merge event type. IsCanGenerate admits an offer only when all
 * of these hold: the current merge event exists, is active and has this type; merge is unlocked; a
 * controller exists; and server time falls inside the window each subclass computes in
 * GetOfferStartAndEnd. Subclasses also supply the offer name and the unit id. InitializePopupView
 * hands that unit id to the popup's UIUnitInfo.
 */
using System.Collections.Generic;
using I2.Loc;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.AI;

public abstract class SkyOfferMergeGenerator : SkyOfferGenerator
{
	public MergeEventType mergeType { get; protected set; }

	public SkyOfferMergeGenerator(MergeEventType mergeType)
	{
		this.mergeType = mergeType;
	}

	public static SkyOfferGenerator GetGenerator<T>(MergeEventType mergeType) where T : SkyOfferMergeGenerator
	{
		// Returns the first registered merge generator that is of type T and has the given event
		// type. Returns null when none matches.
		foreach (SkyOfferGenerator allMergeOffersGenerator in SkyOfferGenerator.GetAllMergeOffersGenerator())
		{
			if (allMergeOffersGenerator is T && (allMergeOffersGenerator as SkyOfferMergeGenerator).mergeType == mergeType)
			{
				return allMergeOffersGenerator;
			}
		}
		return null;
	}

	public override bool IsCanGenerate(GardenLogicContext context, List<SkySpecialOfferSetBase> curOfferSets)
	{
		MergeEventDef byId = MergeEventDef.GetById(context.Game.mergeEventManager.eventId);
		if (byId == null)
		{
			return false;
		}
		if (!byId.IsActive())
		{
			return false;
		}
		if (byId.eventType != mergeType)
		{
			return false;
		}
		if (!MergeHouseAISubControllerExt.IsMergeUnlocked(context.Game))
		{
			return false;
		}
		if (MergeEventController.GetMergeEventController(mergeType) == null)
		{
			return false;
		}
		// The window is inclusive at both ends. A window left at -1 to -1 fails here, because any
		// current time is later than -1.
		GetOfferStartAndEnd(context.Game, out var startAt, out var endAt);
		long num = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
		if (startAt > num || num > endAt)
		{
			return false;
		}
		return true;
	}

	public override long GetPopupOfferCD()
	{
		// Merge offers have no cooldown between popups.
		return 0L;
	}

	public override bool IsNeedLastChance(LogicContext context)
	{
		return false;
	}

	public override bool IsShowBuyItems()
	{
		return true;
	}

	protected SpecType GetMergeCurrency()
	{
		// The controller is dereferenced without a null check; IsCanGenerate rejects the offer
		// when no controller exists for mergeType.
		return MergeEventController.GetMergeEventController(mergeType).GetMergeCurrency();
	}

	protected abstract void GetOfferStartAndEnd(BaseGame game, out long startAt, out long endAt);

	protected abstract string GetOfferName();

	protected abstract string GetPopupViewUnitId();

	public override void InitializePopupView(BaseGame game, BaseGameView gameView, StoreOfferPopupView popupView)
	{
		base.InitializePopupView(game, gameView, popupView);
		UIUnitInfo unitInfo = popupView.GetComponent<UIUnitInfo>();
		// The unit info component is optional on the popup; without it, GetPopupViewUnitId is not
		// called.
		if (unitInfo != null)
		{
			string popupViewUnitId = GetPopupViewUnitId();
			unitInfo.Initialize(game, gameView, popupViewUnitId);
		}
	}
}

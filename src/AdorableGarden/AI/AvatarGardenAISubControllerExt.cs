using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Analytics;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The neighbour visits. Three couples are on offer: one free, one for an ad and one for gems.
    /// An invited couple visits for INVITE_SEC; when the visit runs out it waits WAIT_SEC for the
    /// player to extend it by an ad, then leaves. A new invite is possible INVITE_CD_SEC after the
    /// last, when fresh couples are rolled; an ad rolls them again at once.
    /// </summary>
    public static class AvatarGardenAISubControllerExt
    {
        public const int NUM_CHOICES = 3;
        public const int INVITE_SEC = 60 * 30;
        public const int WAIT_SEC = 60 * 2;
        public const int EXTEND_INVITE_SEC = 60 * 15;
        public const int INVITE_CD_SEC = 60 * 60;
        public const int INVITE_GEMS = 20;

        public const string ERROR_NOT_FOUND = "NeighborNotFound";
        public const string ERROR_VISITING = "NeighborAlreadyVisiting";
        public const string ERROR_NOT_ENOUGH = "NotEnoughToInvite";
        public const string ERROR_NO_WAITING = "NoWaitingNeighbor";
        public const string ERROR_AD = "AdNotWatched";

        /// <summary>
        /// How long watching an ad extends a visit that ran out.
        /// </summary>
        public static int GetExtendInviteTotalSec()
        {
            return EXTEND_INVITE_SEC;
        }

        /// <summary>
        /// Counts the battle-pass guest's visit down, and the couple's visit and wait; a visit that
        /// runs out starts the wait, a wait that runs out lets the couple go. With no couple around,
        /// none on offer and the cooldown passed, fresh couples are rolled.
        /// </summary>
        public static void OnUpdateFourFPS(AvatarGardenAISubController controller, GardenLogicContext context, float deltaTime)
        {
            AvatarManager avatarManager = context.Game.avatarManager;
            if (avatarManager.invBPGuestUntil.GetSecLeft() > 0f)
            {
                avatarManager.invBPGuestUntil.TickDown(deltaTime);
            }
            if (avatarManager.invNeighbor != null)
            {
                avatarManager.invNeighborUntil.TickDown(deltaTime);
                if (avatarManager.invNeighborUntil.GetSecLeft() <= 0f)
                {
                    avatarManager.waitingNeighbor = avatarManager.invNeighbor;
                    avatarManager.invNeighbor = null;
                    avatarManager.invNeighborWaitUntil = IdleTimer.Create(GetNow() + WAIT_SEC, WAIT_SEC);
                    RaiseNeighborUpdated(context.Game);
                }
            }
            else if (avatarManager.waitingNeighbor != null)
            {
                avatarManager.invNeighborWaitUntil.TickDown(deltaTime);
                if (avatarManager.invNeighborWaitUntil.GetSecLeft() <= 0f)
                {
                    SkipWatchAdToExtendInvite(controller, context);
                }
            }
            else if ((avatarManager.neighborChoices == null || avatarManager.neighborChoices.Length == 0)
                && avatarManager.neighborInvCD <= GetNow())
            {
                GenerateNeighborChoices(context);
            }
        }

        /// <summary>
        /// Invites the couple on offer: a free one at once, an ad one after the ad, a paid one when
        /// its cost is paid, counted in the player's invites. The callback gets null on success, else the reason.
        /// </summary>
        public static void InviteNeighbor(AvatarGardenAISubController controller, GardenLogicContext context, long neighborId, Action<string> callback)
        {
            AvatarManager avatarManager = context.Game.avatarManager;
            if (avatarManager.invNeighbor != null)
            {
                callback?.Invoke(ERROR_VISITING);
                return;
            }
            Neighbor neighbor = avatarManager.neighborChoices == null ? null : Array.Find(avatarManager.neighborChoices, choice => choice.neighborId == neighborId);
            if (neighbor == null)
            {
                callback?.Invoke(ERROR_NOT_FOUND);
                return;
            }

            LootChest cost = neighbor.cost;
            if (cost != null && cost.specType == SpecType.GrantingWatchAds)
            {
                context.Ai.WatchAd("NeighborInvite", (state) =>
                {
                    if (state != AdViewState.Successful)
                    {
                        callback?.Invoke(ERROR_AD);
                        return;
                    }
                    context.Game.ModifyPlayerStatInt(PlayerStat.INVITED_NEIGHBOR_TIMES, 1);
                    StartVisit(context, neighbor, INVITE_SEC);
                    callback?.Invoke(null);
                });
                return;
            }
            if (cost != null && cost.dropCount > IdleNum.zero)
            {
                if (!context.Game.IsHaveEnough(cost))
                {
                    callback?.Invoke(ERROR_NOT_ENOUGH);
                    return;
                }
                context.Game.ConsumeCost(cost, AnalyticsSource.NONE, "NeighborInvite");
            }
            context.Game.ModifyPlayerStatInt(PlayerStat.INVITED_NEIGHBOR_TIMES, 1);
            StartVisit(context, neighbor, INVITE_SEC);
            callback?.Invoke(null);
        }

        /// <summary>
        /// Rolls fresh couples after an ad; the callback tells whether the ad was watched.
        /// </summary>
        public static void WatchAdToGenerateNeighborChoices(AvatarGardenAISubController controller, GardenLogicContext context, Action<bool> callback)
        {
            context.Ai.WatchAd("NeighborReroll", (state) =>
            {
                bool isWatched = state == AdViewState.Successful;
                if (isWatched)
                {
                    GenerateNeighborChoices(context);
                }
                callback?.Invoke(isWatched);
            });
        }

        /// <summary>
        /// Brings the waiting couple back for EXTEND_INVITE_SEC after an ad.
        /// </summary>
        public static void WatchAdToExtendInvite(AvatarGardenAISubController controller, GardenLogicContext context, Action<string> callback)
        {
            Neighbor waiting = context.Game.avatarManager.waitingNeighbor;
            if (waiting == null)
            {
                callback?.Invoke(ERROR_NO_WAITING);
                return;
            }
            context.Ai.WatchAd("NeighborExtendInvite", (state) =>
            {
                if (state != AdViewState.Successful)
                {
                    callback?.Invoke(ERROR_AD);
                    return;
                }
                StartVisit(context, waiting, GetExtendInviteTotalSec());
                callback?.Invoke(null);
            });
        }

        /// <summary>
        /// Lets the waiting couple go.
        /// </summary>
        public static void SkipWatchAdToExtendInvite(AvatarGardenAISubController controller, GardenLogicContext context)
        {
            AvatarManager avatarManager = context.Game.avatarManager;
            avatarManager.waitingNeighbor = null;
            avatarManager.invNeighborWaitUntil = IdleTimer.CreateEmpty();
            RaiseNeighborUpdated(context.Game);
        }

        /// <summary>
        /// Rolls NUM_CHOICES couples with random looks: the first free, the second for an ad, the
        /// rest for gems.
        /// </summary>
        public static void GenerateNeighborChoices(GardenLogicContext context)
        {
            long now = GetNow();
            Neighbor[] choices = new Neighbor[NUM_CHOICES];
            for (int i = 0; i < NUM_CHOICES; i++)
            {
                choices[i] = new Neighbor
                {
                    neighborId = now * NUM_CHOICES + i,
                    neighbor01 = CreateNeighborAvatar("AvatarNeighborYouUnitTemplate"),
                    neighbor02 = CreateNeighborAvatar("AvatarNeighborPartnerUnitTemplate"),
                    cost = i == 0 ? null : i == 1 ? new LootChest(SpecType.GrantingWatchAds, IdleNum.one) : LootChest.ChestGems(INVITE_GEMS),
                };
            }
            context.Game.avatarManager.neighborChoices = choices;
            context.Game.ModelEventNeighborsChoiceUpdated?.Invoke(new ModelEventNeighborsChoiceUpdatedData
            {
                newNeighborChoices = new ModelEventNeighborsChoiceUpdatedData.NeighborChoices { choices = choices },
            });
        }

        /// <summary>
        /// The couple visits for visitSec; the offer is used up and the next invite waits for the
        /// cooldown.
        /// </summary>
        static void StartVisit(GardenLogicContext context, Neighbor neighbor, int visitSec)
        {
            AvatarManager avatarManager = context.Game.avatarManager;
            long now = GetNow();
            avatarManager.invNeighbor = neighbor;
            avatarManager.waitingNeighbor = null;
            avatarManager.invNeighborUntil = IdleTimer.Create(now + visitSec, visitSec);
            avatarManager.invNeighborWaitUntil = IdleTimer.CreateEmpty();
            avatarManager.neighborChoices = null;
            avatarManager.neighborInvCD = now + INVITE_CD_SEC;
            RaiseNeighborUpdated(context.Game);
            context.Game.ModelEventNeighborsChoiceUpdated?.Invoke(new ModelEventNeighborsChoiceUpdatedData());
        }

        static NeighborAvatar CreateNeighborAvatar(string unitTemplateId)
        {
            Avatar looks = Avatar.CreateRandom(unitTemplateId);
            return new NeighborAvatar(unitTemplateId)
            {
                faceDefId = looks.faceDefId,
                skinColorDefId = looks.skinColorDefId,
                hairDefId = looks.hairDefId,
                hairColorDefId = looks.hairColorDefId,
            };
        }

        static void RaiseNeighborUpdated(GardenGame game)
        {
            game.ModelEventNeighborUpdated?.Invoke(new ModelEventNeighborUpdatedData
            {
                newNeighbor = game.avatarManager.invNeighbor,
                newWaitingNeighbor = game.avatarManager.waitingNeighbor,
            });
        }

        static long GetNow()
        {
            return ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
        }
    }
}

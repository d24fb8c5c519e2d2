using System;

namespace Miraren.Account
{
    /// <summary>
    /// Holds the signed-in account: the garden's dbPlayer and the cafe's dbPlayerData. With no server, a new
    /// account is made on init from a fresh id and the current server time.
    /// </summary>
    public class PlayerDataSubManager : MetaSubManager
    {
        dbPlayer player;
        dbPlayerData playerData;

        public dbPlayer GetDbPlayer()
        {
            return player;
        }

        public dbPlayerData GetDbPlayerData()
        {
            return playerData;
        }

        /// <summary>
        /// Replaces the account, e.g. after a load; the cafe record shares its ids and times.
        /// </summary>
        public void SetAccount(dbPlayer account)
        {
            player = account;
            playerData = new dbPlayerData
            {
                uid = account.hash,
                pid = account.pid,
                createdAt = account.createdAt,
                playerDataManager = new PlayerDataManager
                {
                    tosAcceptAt = account.playerData.tosAcceptAt,
                    playerStatsManager = account.playerData.metaSave.playerStatsManager,
                    settingsManager = account.playerData.metaSave.settingsManager
                }
            };
        }

        protected override void OnInit()
        {
            string pid = Guid.NewGuid().ToString("N");
            SetAccount(new dbPlayer
            {
                pid = pid,
                hash = (uint)pid.GetHashCode(),
                createdAt = ServerTimeSubManager.serverTimeUtc,
                playerData = new PlayerData()
            });
            SkyDebug.Log("[PlayerDataSubManager].OnInit New account: " + pid);
        }
    }
}

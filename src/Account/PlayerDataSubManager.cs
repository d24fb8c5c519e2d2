using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Miraren.Account
{
    /// <summary>
    /// Holds the signed-in account: the garden's dbPlayer and the cafe's dbPlayerData. With no server, a new
    /// account is made on init from a fresh id and the current server time.
    /// </summary>
    public partial class PlayerDataSubManager : MetaSubManager
    {
        const string KEY_DB_PLAYER = "dbPlayer";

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
    
        readonly Dictionary<string, int> saveLocks = new Dictionary<string, int>();

        /// <summary>
        /// Holds saving off until every key taken is released (DecSaveLock with the same key).
        /// </summary>
        public void IncSaveLock(string key)
        {
            saveLocks.TryGetValue(key, out int count);
            saveLocks[key] = count + 1;
        }

        public void DecSaveLock(string key)
        {
            if (!saveLocks.TryGetValue(key, out int count))
            {
                SkyDebug.LogWarning("[PlayerDataSubManager].DecSaveLock no lock held for " + key);
                return;
            }
            if (count <= 1)
                saveLocks.Remove(key);
            else
                saveLocks[key] = count - 1;
        }

        /// <summary>
        /// Saves the account now unless a save lock is held.
        /// </summary>
        public void ForceUpdateCheck(bool saveImmediately, bool forceIfNoChanges)
        {
            if (saveLocks.Count > 0)
            {
                SkyDebug.Log("[PlayerDataSubManager].ForceUpdateCheck save locked by " + string.Join(",", saveLocks.Keys));
                return;
            }
            LocalSaveDbPlayerData();
        }

        /// <summary>
        /// Writes the account to the device (PlayerPrefs, as JSON).
        /// </summary>
        public void LocalSaveDbPlayerData()
        {
            PlayerPrefs.SetString(KEY_DB_PLAYER, JsonConvert.SerializeObject(player));
        }
}
}

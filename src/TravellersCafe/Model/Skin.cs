using System.Collections.Generic;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A staff skin the player owns, at its level.
    /// </summary>
    public class Skin
    {
        public string skinId;
        public int lvl = 1;

        public Skin(string skinId)
        {
            this.skinId = skinId;
        }
    }

    /// <summary>
    /// The skins owned and the shards held for each skin id (owned or not).
    /// </summary>
    public class SkinsManager
    {
        Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
        Dictionary<string, int> shards = new Dictionary<string, int>();

        public Skin GetSkin(string skinId)
        {
            if (skinId == null)
            {
                return null;
            }
            skins.TryGetValue(skinId, out Skin skin);
            return skin;
        }

        /// <summary>
        /// The skins owned.
        /// </summary>
        public List<Skin> GetSkins()
        {
            return new List<Skin>(skins.Values);
        }

        public bool IsSkinUnlocked(string skinId)
        {
            return GetSkin(skinId) != null;
        }

        /// <summary>
        /// Owns skinId at level 1; owning it already changes nothing.
        /// </summary>
        public Skin UnlockSkin(string skinId)
        {
            if (!skins.TryGetValue(skinId, out Skin skin))
            {
                skin = new Skin(skinId);
                skins.Add(skinId, skin);
            }
            return skin;
        }

        public void UpgradeSkin(string skinId)
        {
            GetSkin(skinId).lvl++;
        }

        public int GetNumShards(string skinId)
        {
            shards.TryGetValue(skinId, out int numShards);
            return numShards;
        }

        public void ModifyNumShards(string skinId, int delta)
        {
            shards[skinId] = GetNumShards(skinId) + delta;
        }
    }
}

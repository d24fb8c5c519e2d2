using System.Linq;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// One look an avatar can take: a face or hair (drawn from its prefab), or a skin or hair
    /// colour.
    /// </summary>
    public class AvatarDef
    {
        public string defId;
        public SkyAssetPrefab prefab;
        public SkyAssetSprite icon;
        public Color color = Color.white;
    }

    /// <summary>
    /// The looks the avatar creator offers: faces, skin colours, hair and hair colours.
    /// </summary>
    public class AvatarSettingsTemplate : TemplateBase<AvatarSettingsTemplate>
    {
        public const string TEMPLATE_ID = "AvatarSettingsTemplate";

        public AvatarDef[] faceDefs = new AvatarDef[0];
        public AvatarDef[] skinColorDefs = new AvatarDef[0];
        public AvatarDef[] hairDefs = new AvatarDef[0];
        public AvatarDef[] hairColorDefs = new AvatarDef[0];

        public static AvatarSettingsTemplate GetTemplate()
        {
            return Find(TEMPLATE_ID);
        }

        /// <summary>
        /// The look with that id, whichever kind it is; null for an unknown id.
        /// </summary>
        public AvatarDef GetDefById(string defId)
        {
            return faceDefs.Concat(skinColorDefs).Concat(hairDefs).Concat(hairColorDefs).FirstOrDefault(def => def.defId == defId);
        }
    }
}

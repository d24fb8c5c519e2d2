using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows one gear piece, an owned instance or just its template, through the info parts
    /// (rarity, perks, tags, button) below it.
    /// </summary>
    public class UIGearInfo : MonoBehaviour
    {
        public string TemplateId { get; private set; }
        /// <summary>
        /// The owned gear's instance id, or 0 when only the template is shown.
        /// </summary>
        public long InstanceId { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, long gearInstanceId)
        {
            Gear gear = (game as GardenGame)?.gearManager.GetGear(gearInstanceId);
            Initialize(game, gameView, gear?.templateId, gearInstanceId);
        }

        public void Initialize(BaseGame game, BaseGameView gameView, string gearTemplateId)
        {
            Initialize(game, gameView, gearTemplateId, 0L);
        }

        void Initialize(BaseGame game, BaseGameView gameView, string gearTemplateId, long gearInstanceId)
        {
            TemplateId = gearTemplateId;
            InstanceId = gearInstanceId;
            foreach (var part in GetComponentsInChildren<UIGearInfoPart>(true))
            {
                part.Initialize(game, gameView, this);
            }
        }
    }

    /// <summary>
    /// One part of a UIGearInfo; it reads the gear its info shows.
    /// </summary>
    public abstract class UIGearInfoPart : MonoBehaviour
    {
        protected BaseGame game;
        protected BaseGameView gameView;
        public UIGearInfo Info { get; private set; }
        public string TemplateId => Info?.TemplateId;
        public long InstanceId => Info?.InstanceId ?? 0;

        public void Initialize(BaseGame game, BaseGameView gameView, UIGearInfo info)
        {
            this.game = game;
            this.gameView = gameView;
            Info = info;
            OnInitialize();
        }

        public abstract void OnInitialize();

        /// <summary>
        /// The owned gear shown, or null when only the template is shown.
        /// </summary>
        public Gear GetGear()
        {
            return InstanceId > 0 ? (game as GardenGame)?.gearManager.GetGear(InstanceId) : null;
        }

        public Template.GearTemplate GetGearTemplate()
        {
            return Template.GearTemplate.GetById(TemplateId);
        }
    }
}

/*
 * Runs the overlay for leveling one gear piece by spending other gear. Initialize looks up the
 * gear and its template from gid, listens for selection changes in the scroller and for gear
 * level-up and removal events, and then passes setup to GearLevelUpViewExt. The level-up button,
 * selection changes and model events all go through that same Ext class.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Levels a gear piece up by feeding it other gear: the selection grid, and the level and xp
    /// the selection would reach.
    /// </summary>
    public class GearLevelUpView : UIOverlay
    {
        public UIGearInfo gearInfo;
        public GearSelectScroller gearScroller;
        public TMP_Text levelText;
        public TMP_Text primaryPerkText;
        public TMP_Text selectDescText;
        public UIProgressBar xpBar;
        public UIButton levelUpButton;
        public Gear Gear;
        public GearTemplate GearTemplate;
        /// <summary>
        /// ResultGearLvl and ResultXp are the level and xp the current selection would reach. They
        /// are kept apart from DisplayGearLvl and DisplayXp, which hold the values currently shown.
        /// </summary>
        public int ResultGearLvl;
        public IdleNum ResultXp;
        public int DisplayGearLvl;
        public IdleNum DisplayXp;
        /// <summary>
        /// The running xp coroutine is kept on the view so the Ext code can find it again between
        /// calls.
        /// </summary>
        public Coroutine XpChangeCoroutine;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, long gid)
        {
            this.game = game;
            this.gameView = gameView;
            // GetGear may give null for an unknown gid. The next line allows for that by leaving
            // GearTemplate null, so the code that follows must check Gear before using it.
            Gear = game.gearManager.GetGear(gid);
            GearTemplate = Gear != null ? GearTemplate.GetById(Gear.templateId) : null;
            // This is a plain delegate on the scroller, reset with -= then += so a re-initialized
            // view adds no second callback.
            gearScroller.onGearSelectChanged -= OnGearSelectChanged;
            gearScroller.onGearSelectChanged += OnGearSelectChanged;
            game.ModelEventGearLvlUp -= OnModelEventGearLvlUp;
            game.ModelEventGearLvlUp += OnModelEventGearLvlUp;
            game.ModelEventEquipementRemoved -= OnModelEventEquipementRemoved;
            game.ModelEventEquipementRemoved += OnModelEventEquipementRemoved;
            GearLevelUpViewExt.Initialize(game, gameView, this, gid);
        }

        public override void OnClose()
        {
            // Only the game events are removed on close. The scroller's onGearSelectChanged
            // subscription stays in place.
            game.ModelEventGearLvlUp -= OnModelEventGearLvlUp;
            game.ModelEventEquipementRemoved -= OnModelEventEquipementRemoved;
        }

        public void OnLevelUpButtonClick() => GearLevelUpViewExt.OnLevelUpButtonClick(game, gameView, this);
        public void OnGearSelectChanged() => GearLevelUpViewExt.OnGearSelectChanged(game, gameView, this);
        public void OnModelEventGearLvlUp(ModelEventGearLvlUpData eventData) => GearLevelUpViewExt.OnModelEventGearLvlUp(game, gameView, this, eventData);
        /// <summary>
        /// Gear removal is watched because gear chosen as fodder, or the gear being leveled, may
        /// vanish while the view is open.
        /// </summary>
        public void OnModelEventEquipementRemoved(ModelEventEquipementRemovedData eventData) => GearLevelUpViewExt.OnModelEventEquipementRemoved(game, gameView, this, eventData);
    }
}

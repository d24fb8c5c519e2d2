using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A blueprint's recipe, with the feeder gear found for it and the button to craft it.
    /// </summary>
    public class BlueprintCraftView : UIOverlay
    {
        public UIGearInfo gearInfo;
        public GameObject buttonPanel;
        public UIButton craftButton;
        public UIObjectPool recipeViewPool;
        public string GearTemplateId;
        /// <summary>
        /// The blueprint's instance id, or 0 when only the template is shown.
        /// </summary>
        public long GearInstanceId;
        /// <summary>
        /// The gear picked to be consumed by the craft, one per recipe entry.
        /// </summary>
        public List<long> FeederGids = new List<long>();
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string gearTemplateId, long gearInstanceId, bool isShowButton)
        {
            this.game = game;
            this.gameView = gameView;
            GearTemplateId = gearTemplateId;
            GearInstanceId = gearInstanceId;
            game.ModelEventBlueprintCrafted -= OnModelEventBlueprintCrafted;
            game.ModelEventBlueprintCrafted += OnModelEventBlueprintCrafted;
            BlueprintCraftViewExt.Initialize(game, gameView, this, gearTemplateId, gearInstanceId, isShowButton);
        }

        /// <summary>
        /// Shows the owned blueprint gid; isShowButton shows the craft button.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, long gid, bool isShowButton)
        {
            Initialize(game, gameView, game.gearManager.GetEquipment(gid)?.templateId, gid, isShowButton);
        }

        public override void OnClose()
        {
            game.ModelEventBlueprintCrafted -= OnModelEventBlueprintCrafted;
        }

        public void OnCraftButtonClick() => BlueprintCraftViewExt.OnCraftButtonClick(game, gameView, this);
        public void OnModelEventBlueprintCrafted(ModelEventBlueprintCraftedData eventData) => BlueprintCraftViewExt.OnModelEventBlueprintCrafted(game, gameView, this, eventData);
    }
}

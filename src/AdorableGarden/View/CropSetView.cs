using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The crops of one crop floor, one view per placement slot in slot order; more appear as the
    /// floor levels up.
    /// </summary>
    public partial class CropSetView : MonoBehaviour
    {
        public SkyAssetPrefab cropViewPrefab;
        public List<CropView> CropViews;
        public BaseRoomView RoomView;
        public PlacementCropSet Placement;
        public string TemplateId;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, BaseRoomView roomView, PlacementCropSet placement, string templateId)
        {
            this.game = game;
            this.gameView = gameView;
            RoomView = roomView;
            Placement = placement;
            TemplateId = templateId;
            CropSetViewExt.Initialize(game, gameView, this, placement, templateId);
        }

        public void OnCropEvolve(int floorLvl) => CropSetViewExt.OnCropEvolve(game, gameView, this, floorLvl);
    }
}

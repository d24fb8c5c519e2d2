/*
 * Creates the garden's room view from the template named by the game, parents it under the sub
 * view's roomParent and initializes it, and forwards post-initialization to that room view.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.View;
using DG.Tweening;

namespace Miraren.AdorableGarden.View
{
	public static class GardenSubViewExt
	{
		public static void OnInitialize(GardenGame game, GardenGameView gameView, GardenSubView gardenSubView)
		{
			CreateGardenView(game, gameView, gardenSubView);
		}

		public static void OnPostInitialize(GardenGame game, GardenGameView gameView, GardenSubView gardenSubView)
		{
            gardenSubView.GetRoomView().PostInitialize();
		}

		private static GardenView CreateGardenView(GardenGame game, GardenGameView gameView, GardenSubView gardenSubView)
		{
			var gardenGame = game as GardenGame;
			GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenGame.gardenTemplateId);
			GardenView gardenView = gardenTemplate?.roomPrefab?.Instantiate<GardenView>();
			// A missing template or room prefab leaves GardenView unset and only logs an error.
			if (gardenView != null)
			{
				// Assigned before Initialize runs, so anything reached from it that reads
				// GardenSubView.GardenView finds this view, as FloorViewExt.Initialize does when
				// it reads the origin.
				gardenSubView.GardenView = gardenView;
				gardenView.transform.SetParent(gardenSubView.roomParent, false);
				gardenView.Initialize(game, gameView, gardenGame.gardenTemplateId);
			}
			else
			{
				Debug.LogError($"[GardenSubViewController].{nameof(OnInitialize)}: Garden view prefab not found [{gardenGame.gardenTemplateId}]", gardenSubView);
			}

			return gardenView;
		}
	}
}

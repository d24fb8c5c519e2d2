/*
 * One part of the challenge info panel, showing the featured decors. OnInitialize stores the game
 * and view, and UIChallengeInfoFeaturedDecorsExt fills the floor, wall, single and pooled
 * multi-decor displays. The house template comes from ChallengeDef, so it must be set before
 * OnInitialize.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIChallengeInfoFeaturedDecors; UIChallengeInfoFeaturedDecorsExt holds its logic.
    /// </summary>
    public partial class UIChallengeInfoFeaturedDecors : MonoBehaviour, IUIChallengeInfoPart
    {
        public HouseChallengeDef ChallengeDef { get; set; }
        public UIHouseDecorInfo floorInfo;
        public UIHouseDecorInfo singleDecorInfo;
        public UIHouseDecorInfo wallInfo;
        public UIObjectPool multiDecorPool;
        public GameObject singleDecorPanel;
        HouseGame game;
        HouseGameView gameView;
        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeInfoFeaturedDecorsExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// The challenge's house template.
        /// </summary>
        public ChallengeHTemplate GetHouseTemplate() => HouseTemplate.GetById(ChallengeDef?.houseTemplateId) as ChallengeHTemplate;
    }
}

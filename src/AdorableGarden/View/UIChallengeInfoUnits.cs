/*
 * Lists a challenge's units through a pool: OnInitialize keeps the game and game view and passes
 * them, with itself, to UIChallengeInfoUnitsExt. GetHouseTemplate looks up ChallengeDef's
 * houseTemplateId, so with no ChallengeDef the lookup gets a null id.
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
    /// UIChallengeInfoUnits; UIChallengeInfoUnitsExt holds its logic.
    /// </summary>
    public partial class UIChallengeInfoUnits : MonoBehaviour, IUIChallengeInfoPart
    {
        public UIObjectPool unitPool;
        /// <summary>
        /// Set this before calling GetHouseTemplate. If the id resolves to a template that is not a
        /// ChallengeHTemplate, the as cast yields null.
        /// </summary>
        public HouseChallengeDef ChallengeDef { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeInfoUnitsExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// The challenge's house template.
        /// </summary>
        public ChallengeHTemplate GetHouseTemplate() => HouseTemplate.GetById(ChallengeDef?.houseTemplateId) as ChallengeHTemplate;
    }
}

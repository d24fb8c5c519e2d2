/*
 * An overlay that asks a story question with two answers. StoryChoiceData carries what to show,
 * and StoryChoiceOverlayExt does the showing. Initialize stores the game and view and hands the
 * data to the Ext, and both OnUnload and OnDestroy lead to the Ext's unload. The two coroutine
 * entry points return the Ext's enumerators, which a caller runs to wait for the answer; the
 * second also takes a caller-supplied isWaiting predicate.
 */
using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Audio;
using Miraren.UI;
using RedBlueGames.Tools.TextTyper;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A story question with two answers, each with an optional price; the speaker's question is
    /// typed out before the answers show.
    /// </summary>
    public class StoryChoiceOverlay : UIOverlay
    {
        /// <summary>
        /// What the choice shows: the speaker, the question and the two options with their price
        /// and action.
        /// </summary>
        public class StoryChoiceData
        {
            public StringParamLoc title;
            public string unitTemplateId;
            public DialogEmotions emotion;
            public VoiceConfig voice;
            public StringParamLoc question;
            public StringParamLoc optionA;
            /// <summary>
            /// Cost chests for each answer; the constructor stores whatever it is given, null
            /// included.
            /// </summary>
            public LootChest priceA;
            public Action callbackA;
            public StringParamLoc optionB;
            public LootChest priceB;
            public Action callbackB;

            /// <summary>
            /// The parameter names differ from the fields, but each value is stored in order:
            /// speaker name to title, the unit template id, emotion, voice, speech to question,
            /// then each option's text, cost chest and callback.
            /// </summary>
            public StoryChoiceData(StringParamLoc partnerSpeakerName, string viewName, DialogEmotions expression, VoiceConfig speakerAudio,
                StringParamLoc speech, StringParamLoc renderOption1Task, LootChest option1Cost, Action option1Action,
                StringParamLoc renderOption2Task, LootChest option2Cost, Action option2Action)
            {
                title = partnerSpeakerName;
                unitTemplateId = viewName;
                emotion = expression;
                voice = speakerAudio;
                question = speech;
                optionA = renderOption1Task;
                priceA = option1Cost;
                callbackA = option1Action;
                optionB = renderOption2Task;
                priceB = option2Cost;
                callbackB = option2Action;
            }
        }

        public Animator animator;
        public ResourceViewList resources;
        public UIAnchor iconAnchor;
        public DialogEmotionsController emotions;
        public TMP_Text title;
        public TMP_Text question;
        public TextTyper textTyper;
        public UIButton optionA;
        public UIButton optionB;
        public UIChestInfo priceCostInfoA;
        public UIChestInfo priceCostInfoB;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, StoryChoiceData data)
        {
            this.game = game;
            this.gameView = gameView;
            StoryChoiceOverlayExt.Initialize(game, gameView, this, data);
        }

        public void OnUnload() => StoryChoiceOverlayExt.OnUnload(this);
        /// <summary>
        /// Routes destruction through OnUnload, so the Ext's unload also runs when no one unloads
        /// the overlay explicitly.
        /// </summary>
        void OnDestroy() => OnUnload();
        /// <summary>
        /// Uses the game and view given as arguments rather than the stored fields, and it does not
        /// update those fields.
        /// </summary>
        public System.Collections.IEnumerator ShowAndWaitForResult(BaseGame game, BaseGameView gameView, StoryChoiceData data) => StoryChoiceOverlayExt.ShowAndWaitForResult(game, gameView, this, data);
        /// <summary>
        /// isWaiting is handed to the Ext unchanged.
        /// </summary>
        public System.Collections.IEnumerator ShowAndWaitForChoice(BaseGame game, BaseGameView gameView, StoryChoiceData data, Func<bool> isWaiting) => StoryChoiceOverlayExt.ShowAndWaitForChoice(game, gameView, this, data, isWaiting);
    }
}

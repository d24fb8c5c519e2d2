using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A garden played during a limited-time event, with the event's staff cards.
    /// </summary>
    public class LTEGardenGame : GardenGame
    {
        public LTECardsManager lteCardsManager = new LTECardsManager();

        public Action<ModelEventLTECardCountChangedData> ModelEventLTECardCountChanged;

        public void ModifyLTECardCount(string staffTemplateId, int delta) => LTEGardenGameExt.ModifyLTECardCount(this, staffTemplateId, delta);
    }

    /// <summary>
    /// The limited-time event's staff cards, one a staff template.
    /// </summary>
    public class LTECardsManager
    {
        public List<LTECard> cards = new List<LTECard>();

        public LTECard GetCardById(string templateId)
        {
            return cards.Find(card => card.templateId == templateId);
        }

        public void AddCard(LTECard card)
        {
            cards.Add(card);
        }
    }

    /// <summary>
    /// A staff card: its staff template, its level (-1 before the staff is unlocked) and how many
    /// copies are held.
    /// </summary>
    public class LTECard
    {
        public string templateId;
        public int lvl;
        public int count;

        public LTECard(string templateId, int lvl, int count)
        {
            this.templateId = templateId;
            this.lvl = lvl;
            this.count = count;
        }
    }
}

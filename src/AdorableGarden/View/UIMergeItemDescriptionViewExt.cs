/*
 * Builds the title, description text, info list and context buttons of the selected merge item
 * panel. UpdateDescription is the single rebuild path: Initialize calls it with no item, and
 * OnItemSelect calls it with the item looked up by uuid. Both fall back to the unselected texts
 * when there is no selectable item with a template. Description fragments are collected in order
 * and joined with spaces. After the context buttons reinitialize, the number of active ones
 * decides whether the item sprite group stays visible; OnUpdateFourFPS ticks only active, enabled
 * buttons, and Unload releases each button.
 */
using System.Collections.Generic;
using System.Text;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public class UIMergeItemDescriptionViewExt
    {
        /// <summary>
        /// Once this many context buttons are active, the item visual group is hidden: two active
        /// buttons keep the sprite, and three hide it.
        /// </summary>
        private const int HIDE_ITEM_SPRITE_WHEN_BUTTONS_AMOUNT = 3;

        public static void Initialize(HouseGame game, HouseGameView gameView, UIMergeItemDescriptionView descView, MergeBoard board)
        {
            UpdateDescription(game, gameView, descView, null);
        }

        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIMergeItemDescriptionView descView)
        {
            foreach (var contextButton in descView.contextButtons)
            {
                if (contextButton.isActiveAndEnabled)
                {
                    contextButton.OnUpdateFourFPS(game, gameView);
                }
            }
        }

        public static void UpdateDescription(HouseGame game, HouseGameView gameView, UIMergeItemDescriptionView descView, MergeItem item)
        {
            var titleText = "";
            var descTextList = new List<string>();
            // With no item a null id is passed, and the item null check below chooses the
            // unselected texts regardless of what the lookup returns.
            var mbItemTemplate = MBItemTemplate.GetById(item?.templateId);
            bool isSelected = false;

            if (item == null || mbItemTemplate == null || !item.status.IsSelectable())
            {
                titleText = ScriptLocalization.Merge_ItemDesc_Title.Unselected;
                descTextList.Add(ScriptLocalization.Merge_ItemDesc_Desc.Unselected);
            }
            else
            {
                isSelected = true;
                var mbItemSeriesTemplate = MBItemSeriesTemplate.GetById(mbItemTemplate.mbSeriesId);
                // Levels are one-based positions in the series, so an item at index 2 is titled as
                // level 3.
                var level = mbItemSeriesTemplate.GetItemIndex(mbItemTemplate.templateId) + 1;
                titleText = BuildTitle(mbItemTemplate.name, level);

                if (item.status == MergeItemStatus.LockedVisible)
                {
                    descTextList.Add(ScriptLocalization.Merge_ItemDesc_Desc.LockedVisible);
                }
                else if (item.status == MergeItemStatus.LockedBubble)
                {
                    var currencyItemTemplate = MergeHouseAISubControllerExt.GetCurrentCurrencyItemTemplate(game);
                    var currencyName = currencyItemTemplate != null ? currencyItemTemplate.name.ToString() : ScriptLocalization.Store.TabCurrency;
                    // The bubble text names the current currency item, or uses the generic
                    // currency tab label when there is none.
                    descTextList.Add(new StringParamLoc(ScriptLocalization.Merge_ItemDesc_Desc.Bubble, currencyName));
                }
                else if (mbItemTemplate is MBEvolveItemTemplate)
                {
                    descTextList.Add(ScriptLocalization.Merge_ItemDesc_Desc.Evolve);
                }
                else
                {
                    // The generator and loot checks are independent, so a text is added for each
                    // one that matches, and the max-level or not-max-level sentence always ends
                    // the list in this branch.
                    if (mbItemTemplate is MBGenItemTemplate)
                    {
                        var genItem = item as MergeGenItem;
                        // Cooldown text needs the runtime generator item; if the item is not a
                        // MergeGenItem, the plain generator text is used.
                        if (genItem != null && MergeHouseAISubControllerExt.IsGenOnCd(game, genItem))
                        {
                            descTextList.Add(ScriptLocalization.Merge_ItemDesc_Desc.GenCd);
                        }
                        else
                        {
                            descTextList.Add(ScriptLocalization.Merge_ItemDesc_Desc.Generator);
                        }
                    }

                    if (mbItemTemplate is MBLootItemTemplate lootItemTemplate)
                    {
                        var resource = lootItemTemplate.drop.specType.GetName();
                        var desc = ScriptLocalization.Merge_ItemDesc_Desc.Resource;
                        descTextList.Add(new StringParamLoc(desc, lootItemTemplate.drop.dropCount, resource));
                    }

                    if (mbItemSeriesTemplate.IsFinalItem(mbItemTemplate.templateId))
                    {
                        descTextList.Add(ScriptLocalization.Merge_ItemDesc_Desc.MaxLevel);
                    }
                    else
                    {
                        descTextList.Add(ScriptLocalization.Merge_ItemDesc_Desc.NotMaxLevel);
                    }
                }
            }

            var descText = BuildDescription(descTextList);
            // The info group and its list are filled only for a selectable item, so the list is
            // never initialized from a null item.
            descView.itemInfoGroup.SetActive(isSelected);
            if (item != null && isSelected)
            {
                descView.itemInfoList.Initialize(game, gameView, item.templateId);
            }

            descView.titleText.SetText(titleText);
            descView.desciptionText.SetText(descText);

            var activeContextButtonsAmount = 0;
            foreach (var contextButton in descView.contextButtons)
            {
                contextButton.Initialize(descView.Game, descView.GameView, descView.Board, item);
                // Activity is read after Initialize, so the count reflects each button's state for
                // this item.
                if (contextButton.gameObject.activeInHierarchy)
                {
                    activeContextButtonsAmount++;
                }
            }
            descView.itemVisualGroup.SetActive(activeContextButtonsAmount < HIDE_ITEM_SPRITE_WHEN_BUTTONS_AMOUNT);
        }

        private static string BuildDescription(List<string> list)
        {
            var sb = new StringBuilder();
            // An empty list yields an empty string, and fragments are separated by single spaces.
            sb.AppendJoin(" ", list);
            return sb.ToString();
        }

        private static string BuildTitle(StringParamLoc itemName, int level)
        {
            var levelStr = new StringParamLoc(ScriptLocalization.Common.LevelNum, level);
            var sb = new StringBuilder();
            sb.AppendFormat("{0} ({1})", itemName, levelStr);
            return sb.ToString();
        }

        public static void OnItemSelect(HouseGame game, HouseGameView gameView, UIMergeItemDescriptionView descView, uint itemUint, MergeBoard board)
        {
            // The board lookup may return null, in which case UpdateDescription shows the
            // unselected state.
            var item = board.GetBoardItemByUuid(itemUint);
            UpdateDescription(game, gameView, descView, item);
        }

        public static void Unload(HouseGame game, HouseGameView gameView, UIMergeItemDescriptionView descView, MergeBoard board)
        {
            if (descView.contextButtons != null)
            {
                foreach (var button in descView.contextButtons)
                {
                    button?.Unload();
                }
            }
        }
    }
}

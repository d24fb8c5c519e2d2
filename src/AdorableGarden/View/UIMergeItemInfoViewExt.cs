/*
 * Fills the merge item info popup for one item template. OnInitialize clears the view's pools and
 * bottom area, then builds the header and the strip of every item in the template's series. It
 * then builds a bottom section chosen by template kind: generator products with drop chances and a
 * next-level preview, a loot resource description, or the generators that produce the item. Every
 * cell comes from InstantiateItem, which takes a view from a pool and marks it selected when its
 * template matches the view's current item.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public class UIMergeItemInfoViewExt
    {
        public static void OnInitialize(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView, MBItemTemplate itemTemplate)
        {
            if (infoView == null || gameView == null || itemTemplate == null)
            {
                return;
            }

            // Without this release, opening the view again would append cells to those left from
            // the previous item.
            ResetInfoView(game, gameView, infoView);
            BuildHeader(game, gameView, infoView, itemTemplate);
            BuildSeriesInfo(game, gameView, infoView, itemTemplate);
            BuildBottomExtraInfo(game, gameView, infoView, itemTemplate);
        }

        private static void ResetInfoView(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView)
        {
            if (infoView == null)
            {
                return;
            }

            infoView.itemsSeries?.ReleaseAll();
            infoView.itemsBottom?.ReleaseAll();
            infoView.itemsNextLvl?.ReleaseAll();

            infoView.nextLvlGroup?.gameObject.SetActive(false);
            infoView.itemsBottom?.gameObject.SetActive(false);

            if (infoView.bottomText != null)
            {
                infoView.bottomText.text = "";
            }
        }

        private static void BuildHeader(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView, MBItemTemplate itemTemplate)
        {
            infoView.itemInfoList.Initialize(game, gameView, itemTemplate.templateId);
            infoView.bigItemView.InitializeInfo(game, gameView, itemTemplate.templateId, true);
        }

        private static void BuildSeriesInfo(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView, MBItemTemplate itemTemplate)
        {
            var series = MBItemSeriesTemplate.GetById(itemTemplate.mbSeriesId);
            // The strip is shown only for series with more than one item, though a one-item series
            // still fills its single hidden cell.
            infoView.itemsSeries.gameObject.SetActive(series != null && series.mbItemIds.Length > 1);
            if (series == null)
            {
                return;
            }

            for (var i = 0; i < series.mbItemIds.Length; i++)
            {
                var seriesItemId = series.mbItemIds[i];
                // Every cell but the last gets a right arrow, so a four-item series shows three
                // arrows between tiers; unseen items are masked.
                var isLast = i == series.mbItemIds.Length - 1;
                InstantiateItem(game, gameView, infoView, seriesItemId, infoView.itemsSeries, game.mergeEventManager.IsSeen(seriesItemId), !isLast);
            }
        }

        private static void BuildBottomExtraInfo(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView, MBItemTemplate itemTemplate)
        {
            var series = MBItemSeriesTemplate.GetById(itemTemplate.mbSeriesId);
            // A non-final evolve item is described through the next tier of its series. For
            // example, an evolve item at index 1 shows the bottom info of the template at index 2,
            // whose kind then picks the branch below.
            if (itemTemplate is MBEvolveItemTemplate && !series.IsFinalItem(itemTemplate.templateId))
            {
                itemTemplate = MBItemTemplate.GetById(series.mbItemIds[series.GetItemIndex(itemTemplate.templateId) + 1]);
            }

            if (itemTemplate is MBGenItemTemplate genTemplate)
            {
                BuildGenItemInfo(game, gameView, infoView, genTemplate, series);
            }
            else if (itemTemplate is MBLootItemTemplate lootTemplate)
            {
                BuildConsumableResourceInfo(game, gameView, infoView, lootTemplate, series);
            }
            else
            {
                BuildItemSourcesInfo(game, gameView, infoView, itemTemplate, series);
            }
        }

        private static void BuildGenItemInfo(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView, MBGenItemTemplate genTemplate, MBItemSeriesTemplate series)
        {
            infoView.itemsBottom.gameObject.SetActive(true);
            if (genTemplate.isConsumed)
            {
                infoView.bottomText.text = new StringParamLoc(ScriptLocalization.Merge_ItemInfo.Consumable, genTemplate.name, genTemplate.charges);
            }
            else
            {
                infoView.bottomText.text = ScriptLocalization.Merge_ItemInfo.Generator;
            }

            // Chance labels appear only when the series starts with an evolve template and the
            // generator has extra outcomes beyond its filler item.
            var showChances = series.mbItemIds.Length > 0 && MBItemTemplate.GetById(series.mbItemIds[0]) is MBEvolveItemTemplate && genTemplate.otherItemChances.Length > 0;
            var dropChances = MergeHouseAISubControllerExt.GetDropChances(game, genTemplate.templateId);
            BuildGenItemProductsInfo(game, gameView, infoView, genTemplate, infoView.itemsBottom, dropChances, null, showChances);

            // The next-level preview needs a following tier that is also a generator with drop
            // chances; otherwise only the current products are listed.
            if (series.IsFinalItem(genTemplate.templateId))
            {
                return;
            }

            var itemTemplateNextLvl = MBItemTemplate.GetById(series.mbItemIds[series.GetItemIndex(genTemplate.templateId) + 1]) as MBGenItemTemplate;
            if (itemTemplateNextLvl == null)
            {
                return;
            }

            var chancesNextLvl = MergeHouseAISubControllerExt.GetDropChances(game, itemTemplateNextLvl.templateId);
            if (chancesNextLvl == null)
            {
                return;
            }

            infoView.nextLvlGroup.SetActive(true);
            // Passing the current chances as the previous level lets each next-level cell flag
            // outcomes that became likelier or are new.
            BuildGenItemProductsInfo(game, gameView, infoView, itemTemplateNextLvl, infoView.itemsNextLvl, chancesNextLvl, dropChances, showChances);
        }

        private static void BuildGenItemProductsInfo(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView, MBGenItemTemplate genTemplate, UIObjectPool objectPool, Dictionary<string, float> dropChances, Dictionary<string, float> prevLvlDropChances, bool showChances)
        {
            List<string> itemTemplateIds = new List<string>();
            // The filler item goes in first, then each extra outcome, and the sort then orders
            // them by template id with ordinal comparison, so cell order does not depend on
            // definition order.
            itemTemplateIds.Add(genTemplate.spawnFillerItemId);
            foreach (MBGenChanceDef chanceDef in genTemplate.otherItemChances)
            {
                itemTemplateIds.Add(chanceDef.itemTemplateId);
            }

            itemTemplateIds.Sort((string a, string b) =>
            {
                MBItemTemplate itemTemplateOfA = MBItemTemplate.GetById(a);
                MBItemTemplate itemTemplateOfB = MBItemTemplate.GetById(b);
                return string.Compare(itemTemplateOfA.templateId, itemTemplateOfB.templateId, StringComparison.Ordinal);
            });

            foreach (string templateId in itemTemplateIds)
            {
                InstantiateProductItem(game, gameView, infoView, templateId, objectPool, dropChances, prevLvlDropChances, showChances);
            }
        }

        private static void BuildConsumableResourceInfo(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView, MBLootItemTemplate lootTemplate, MBItemSeriesTemplate series)
        {
            var resource = lootTemplate.drop.specType.GetName();
            var desc = ScriptLocalization.Merge_ItemInfo.Resource;
            infoView.bottomText.text = new StringParamLoc(desc, lootTemplate.drop.dropCount, resource);
            // Loot items have no item list; the bottom text alone states the drop count and
            // resource.
            infoView.itemsBottom.gameObject.SetActive(false);
        }

        private static void BuildItemSourcesInfo(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView, MBItemTemplate itemTemplate, MBItemSeriesTemplate series)
        {
            // Sources already on the board are preferred, and each board item whose template is a
            // source adds an entry, so two copies of one generator give two cells. If no source is
            // on the board, the full source list is shown.
            IEnumerable<MergeItem> itemsInBoard = game.mergeEventManager.board.GetAll();
            var sources = MBItemSeriesTemplate.GetSources(itemTemplate.mbSeriesId);
            // With no sources, the bottom section stays as the reset left it: hidden and empty.
            if (sources == null)
            {
                return;
            }
            var sourcesInBoard = new List<string>();
            foreach (var mergeItem in itemsInBoard)
            {
                if (sources.Contains(mergeItem.templateId))
                {
                    sourcesInBoard.Add(mergeItem.templateId);
                }
            }

            if (sourcesInBoard.Count > 0)
            {
                BuildItemSourcesInfoFromList(game, gameView, infoView, sourcesInBoard);
            }
            else
            {
                BuildItemSourcesInfoFromList(game, gameView, infoView, sources);
            }
        }

        private static void BuildItemSourcesInfoFromList(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView, List<string> sources)
        {
            infoView.itemsBottom.gameObject.SetActive(true);
            infoView.bottomText.text = ScriptLocalization.Merge_ItemInfo.Item;
            for (var i = 0; i < sources.Count; i++)
            {
                var sourceTemplateId = sources[i];
                // The first source is always revealed and the rest only once seen. For example,
                // with sources A, B and C where only C is seen, A and C are shown and B is masked.
                bool isSeen = i == 0 || game.mergeEventManager.IsSeen(sourceTemplateId);
                InstantiateItem(game, gameView, infoView, sourceTemplateId, infoView.itemsBottom, isSeen, false);
            }
        }

        private static void InstantiateProductItem(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView, string itemId, UIObjectPool pool, Dictionary<string, float> dropChances, Dictionary<string, float> prevLvlDropChances, bool showChances)
        {
            var currChance = 0f;
            var hasChancesUpIcon = false;
            var isNewItem = false;

            // Items absent from the current chances get 0, which hides their label. Against the
            // previous level, a rise from 0.1 to 0.2 raises the up icon, an item missing from the
            // previous level gets the new icon, and equal or lower chances get neither.
            if (dropChances != null && dropChances.ContainsKey(itemId))
            {
                currChance = dropChances[itemId];
                if (prevLvlDropChances != null)
                {
                    if (prevLvlDropChances.ContainsKey(itemId))
                    {
                        if (prevLvlDropChances[itemId] < dropChances[itemId])
                        {
                            hasChancesUpIcon = true;
                        }
                    }
                    else
                    {
                        isNewItem = true;
                    }
                }
            }

            // Product cells are always revealed and never carry an arrow, and the chance is zeroed
            // when labels are off.
            InstantiateItem(game, gameView, infoView, itemId, pool, true, false, showChances ? currChance : 0f, hasChancesUpIcon, isNewItem);
        }

        private static void InstantiateItem(Model.HouseGame game, HouseGameView gameView, UIMergeItemInfoView infoView, string itemId, UIObjectPool pool,
                                            bool isRevealed = true, bool hasRightArrow = false, float dropChance = 0f, bool hasChancesUpIcon = false, bool hasNewItemIcon = false)
        {
            if (pool == null)
            {
                return;
            }

            var itemViewUI = pool.Get<UIMergeItemInfoItemView>();
            // With no current item on the view, no cell is marked selected.
            var isSelected = infoView.Item?.templateId == itemId;
            itemViewUI.InitializeInfo(game, gameView, itemId, isRevealed, isSelected, hasRightArrow, dropChance, hasChancesUpIcon, hasNewItemIcon);
        }
    }
}

/*
 * Runs the house and room picker of the Ours screen. Initialize aligns SelectedHouse and the two
 * name labels with the current Ours room. The dropdown button toggles a house scroller together
 * with a room list built from the selected house's room definitions. Picking an unlocked house
 * only changes SelectedHouse and rebuilds the room list, picking a room hands its index to
 * onRoomSelected, and picking a locked house shows an explanatory system text.
 */
using I2.Loc;
using Miraren.Localize;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseRoomSelectViewExt
    {
        /// <summary>
        /// Each label is set, and its AnimSimple replayed, only when its text differs, so
        /// reinitializing without a room change plays no animation. Both dropdowns end up closed.
        /// </summary>
        public static void Initialize(HouseGame game, HouseGameView gameView, UIHouseRoomSelectView selectView)
        {
            HouseType selectedHouseType = HouseGameViewExt.GetCurHouseTypeByCategory(game, gameView, HouseCategory.Ours);
            selectView.SelectedHouse = selectedHouseType;

            {
                string houseName = HouseViewUtil.GetHouseName(selectedHouseType);
                if (houseName != selectView.houseNameText.text)
                {
                    selectView.houseNameText.SetText(houseName);
                    selectView.houseNameText.GetComponent<AnimSimple>().Play();
                }
            }

            {
                string roomName = HouseViewUtil.GetRoomName(selectedHouseType);
                if (roomName != selectView.roomNameText.text)
                {
                    selectView.roomNameText.SetText(roomName);
                    selectView.roomNameText.GetComponent<AnimSimple>().Play();
                }
            }

            selectView.HouseSelectWidget?.Hide();
            selectView.RoomSelectWidget?.Hide();
        }

        /// <summary>
        /// The house widget's display state decides the toggle. A never-created widget counts as
        /// hidden, so the first press opens both dropdowns and starts hover detection.
        /// </summary>
        public static void OnDropdownButtonClick(HouseGame game, HouseGameView gameView, UIHouseRoomSelectView selectView)
        {
            if ((selectView.HouseSelectWidget?.IsDisplayed).GetValueOrDefault())
            {
                selectView.HouseSelectWidget.Hide();
                selectView.RoomSelectWidget?.Hide();
                selectView.uiHover.StopDetection();
            }
            else
            {
                DisplayHouseSelect(game, gameView, selectView);
                DisplayRoomSelectDropdown(game, gameView, selectView);
                selectView.uiHover.StartDetection();
            }
        }

        /// <summary>
        /// Closes both dropdowns, but only when the house widget is open.
        /// </summary>
        public static void OnOutsidePressDown(HouseGame game, HouseGameView gameView, UIHouseRoomSelectView selectView)
        {
            if ((selectView.HouseSelectWidget?.IsDisplayed).GetValueOrDefault())
            {
                selectView.HouseSelectWidget.Hide();
                selectView.RoomSelectWidget?.Hide();
            }
        }

        public static void OnRoomSelected(UIHouseRoomSelectView selectView, int houseIndex)
        {
            selectView.onRoomSelected?.Invoke(houseIndex);
        }

        /// <summary>
        /// Searches the buttons the pool currently has active, one by one. It returns null when the
        /// room list was never created or no button has that index.
        /// </summary>
        public static UIHouseRoomSelectButton GetRoomSelectButton(UIHouseRoomSelectView selectView, int houseIndex)
        {
            var widget = selectView.RoomSelectWidget;
            if (widget != null)
            {
                var pool = selectView.RoomSelectWidget.GetComponent<UIObjectPool>();
                foreach (var button in pool.GetActiveObjects<UIHouseRoomSelectButton>())
                {
                    if (button.HouseType.index == houseIndex)
                    {
                        return button;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Creates the house scroller under its anchor on first use. It is hidden while it is
        /// reinitialized and its callback rebound, then shown again.
        /// </summary>
        private static void DisplayHouseSelect(HouseGame game, HouseGameView gameView, UIHouseRoomSelectView selectView)
        {
            if (selectView.HouseSelectWidget == null)
            {
                selectView.HouseSelectWidget = selectView.anchorSelectScroller.AddOrGetChild<UIWidget>();
            }
            {
                selectView.HouseSelectWidget.Hide();
                var selectScroller = selectView.HouseSelectWidget.GetComponent<UIHouseOursHouseSelectScroller>();
                selectScroller.Initialize(game, gameView, false, false);
                selectScroller.onHouseSelected = null;
                selectScroller.onHouseSelected += (selectedHouseIndex) =>
                {
                    OnHouseSelected(game, gameView, selectView, selectedHouseIndex);
                };
                selectView.HouseSelectWidget.Display();
            }
        }

        /// <summary>
        /// Rebuilds the room list from scratch: every pooled button is released, then one button
        /// per room definition of SelectedHouse is taken from the pool. A button is marked selected
        /// when its room index equals the current Ours room index; with current index 4, only the
        /// room definition with index 4 is. A house without room definitions leaves the widget
        /// hidden and empty.
        /// </summary>
        private static void DisplayRoomSelectDropdown(HouseGame game, HouseGameView gameView, UIHouseRoomSelectView selectView)
        {
            if (selectView.RoomSelectWidget == null)
            {
                selectView.RoomSelectWidget = selectView.anchorRoomDropdown.AddOrGetChild<UIWidget>();
            }
            selectView.RoomSelectWidget.Hide();
            var pool = selectView.RoomSelectWidget.GetComponent<UIObjectPool>();
            pool.ReleaseAll();
            {
                var houseDef = OurHouseDef.GetHouseDefByIndex(HouseType.Ours(selectView.SelectedHouse.index).index);
                if (houseDef.roomDefs != null)
                {
                    for (int ii = 0; ii < houseDef.roomDefs.Length; ++ii)
                    {
                        var roomDef = houseDef.roomDefs[ii];
                        var button = pool.Get<UIHouseRoomSelectButton>();
                        {
                            bool isSelected = gameView.GetCurHouseTypeByCategory(HouseCategory.Ours).index == roomDef.index;
                            button.Initialize(game, gameView, HouseType.Ours(roomDef.index), isSelected);
                            button.onSelected = null;
                            button.onSelected += (houseIndex) =>
                            {
                                OnRoomSelected(selectView, houseIndex);
                            };
                        }
                    }
                    selectView.RoomSelectWidget.Display();
                }
            }
        }

        /// <summary>
        /// An unlocked house becomes SelectedHouse and refreshes the scroller highlight and the
        /// room list without changing the current room. A locked house shows a system text: index 0
        /// or below gets the generic unlock hint, and other indexes name the unlocking chapter and
        /// garden level.
        /// </summary>
        private static void OnHouseSelected(HouseGame game, HouseGameView gameView, UIHouseRoomSelectView selectView, int selectedHouseIndex)
        {
            HouseType selectedHouseType = HouseType.Ours(selectedHouseIndex);
            if (HouseGameExt.IsHouseUnlocked(game, selectedHouseType))
            {
                selectView.SelectedHouse = selectedHouseType;
                var selectScroller = selectView.HouseSelectWidget.GetComponent<UIHouseOursHouseSelectScroller>();
                UIHouseOursHouseSelectScrollerExt.OnHouseSelectedChanged(game, gameView, selectScroller, selectedHouseIndex);
                DisplayRoomSelectDropdown(game, gameView, selectView);
            }
            else
            {
                string message = null;
                if (selectedHouseIndex <= 0)
                {
                    message = ScriptLocalization.House.HowToUnlockOurs;
                }
                else
                {
                    int chapterIndex = game.GetHouseUnlockAtMainChapter(selectedHouseType);
                    var chapterTemplate = ChapterTemplate.GetChapterByIndex(chapterIndex);
                    if (chapterTemplate != null)
                    {
                        int playerGardenLevel = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.GardenLevel, 0);
                        // Both numbers are shown plus one, so chapterIndex 2 and a stored garden
                        // level 4 display as 3 and 5.
                        message = new StringParamLoc(ScriptLocalization.Garden.UnlocksAtGardenNum, chapterIndex + 1, playerGardenLevel + 1);
                    }
                }

                // When no chapter template resolves, message stays null and nothing is shown.
                if (!string.IsNullOrEmpty(message))
                {
                    MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(message);
                }
            }
        }

    }
}

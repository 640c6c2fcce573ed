/*
 * Drives the in-game data screen with scripted input and checks both the printed text dump and
 * component state. Each test first edits DataManager fields and loads SceneLevel1a. It then opens
 * the screen with Select and changes tabs with Select, RB and LB, while Move steps through lists
 * and grids. The casts to panels[3] and panels[4] tie these checks to a fixed panel order inside
 * screenData.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 12: the player data screen, its tabs, lists and grid.</summary>
    public class DataScreenTests : GameTest
    {
        static ScreenData Screen
        {
            get { return RIPGUIManager.Instance.screenData; }
        }

        /// <summary>Pushes an axis one way and lets it go, that many times.</summary>
        void Move(string axis, int value, int times)
        {
            // Each push is followed by a release to 0, so every push starts from rest; three calls
            // make three push-and-release pairs, each with its own short wait.
            for (int i = 0; i < times; i++)
            {
                Run("axis " + axis + " " + value + "\nwait 0.02\naxis " + axis + " 0\nwait 0.02");
            }
        }

        [Fact]
        public void SelectOpensStatsThenTabsListTheDataAndExitCloses()
        {
            Data.numTotalDeaths = 7;
            Data.levels[8].isBeaten = true;
            Data.UnlockTalent("doublejump");
            Data.GetAchievement("workaholic").isUnlocked = true;
            // Touching the mug and then waiting 1.6 s lets its count finish, which sets
            // lastMementoObtained; the Mementos tab later opens on that memento.
            Run("load SceneLevel1a\nwait 0.3\ntouch Memento_mug\nwait 1.6");

            // 3725 s is 1 h 2 min 5 s, hence 01:02:05. The value is set after the level load, so
            // it replaces the play time counted while loading.
            Data.timePlayed = 3725;
            string stats = Run("press Select\nshow");
            Assert.Equal(0f, Time.timeScale);
            foreach (string text in new string[] { "tabSelectedText: Stats", "textTime: 01:02:05", "textStory: 20.0%", "textDeaths: 7", "textMementos: 1/12", "talent0/text: Double jump", "tabAchievements: Achievements" })
            {
                Assert.Contains(text, stats);
            }
            Assert.DoesNotContain("talent1/text", stats);
            // 25 h 1 min 1 s is expected to read 01:01:01, so the hour field wraps after a day.
            // The short wait lets the open screen refresh before show.
            Data.timePlayed = 25 * 3600 + 61;
            Assert.Contains("textTime: 01:01:01", Run("wait 0.02\nshow"));

            // Select moves on (keyboard); the list opens on the memento just obtained.
            string mementos = Run("press Select\nwait 0.04\nshow");
            Assert.Contains("panelMementos/listMenu/row0/text: ??????", mementos);
            Assert.Contains("row1/text: Mug", mementos);
            Assert.Contains("panelMementos/itemTitle: Mug", mementos);
            // A push of -1 moves down the list, from the mug's row to a locked entry shown as
            // question marks.
            Move("Vertical", -1, 1);
            Assert.Contains("panelMementos/itemTitle: ????", Run("show"));

            Assert.Contains("panelMemos/listMenu/row0/text: Memo 1a-1", Run("press RB\nwait 0.04\nshow"));

            // Achievements show every entry, the locked ones dimmed.
            string achievements = Run("press LB\npress LB\npress LB\nwait 0.04\nshow");
            Assert.Contains("panelAchievements/listMenu/row0/text: Office collector", achievements);
            Assert.Contains("panelAchievements/itemTitle: Office collector", achievements);
            ScreenDataPanelAchievements panel = (ScreenDataPanelAchievements)Screen.panels[4];
            // Alpha 0.3 marks a locked entry and 1 an unlocked one. The detail icon follows the
            // selected first row, which is locked.
            Assert.Equal(0.3f, panel.listMenu.menuItems[0].icon.color.a);
            Assert.Equal(1f, panel.listMenu.menuItems[1].icon.color.a);
            Assert.Equal(0.3f, panel.itemIcon.color.a);
            Assert.Equal(panel.tab.transform.localPosition.x, Screen.tabSelected.transform.localPosition.x);

            Run("press Exit\nwait 0.04");
            Assert.False(Screen.isShown);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ListJumpsOnceToTheLastMementoScrollsWithAMarginAndWrapsItsText()
        {
            foreach (MementoData m in Data.mementos)
            {
                m.isUnlocked = true;
            }
            Data.mementos[10].description = "A gold mask worn by a king who never once smiled in his long life.";
            Run("load SceneLevel1a\nwait 0.3");
            // This is set directly instead of by touching a memento. Opening the Mementos tab
            // consumes it, which is why reopening later keeps the old position instead of jumping
            // again.
            Globals.lastMementoObtained = Data.mementos[10];
            string shown = Run("press Select\npress RB\nwait 0.04\nshow");
            Assert.Null(Globals.lastMementoObtained);
            // Selection 10 of 12 on five rows: the last page, rows 7 to 11, one row below it.
            Assert.Contains("row0/text: Coin", shown);
            Assert.Contains("row4/text: Papyrus", shown);
            Assert.Contains("itemDescription: A gold mask worn by a king who never\\nonce smiled in his long life.", shown);

            // From 10, one push down selects 11, which is already inside the window 7 to 11, so
            // row0 stays Coin. Four pushes up then reach 7 (Coin); keeping one row of margin above
            // it moves the window to start at 6, Scarab.
            Move("Vertical", -1, 1);
            Assert.Contains("row0/text: Coin", Run("show"));
            Move("Vertical", 1, 4);
            shown = Run("show");
            Assert.Contains("row0/text: Scarab", shown);
            Assert.Contains("itemTitle: Coin", shown);

            // Reopened, it stays where it was left.
            shown = Run("press Exit\npress Select\npress RB\nwait 0.04\nshow");
            Assert.Contains("itemTitle: Coin", shown);
        }

        [Fact]
        public void GridMovesAcrossRowsScrollsByWholeRowsAndClampsDown()
        {
            Run("load SceneLevel1a\nwait 0.3");
            // Sixteen obstacles exist before the loop, so the twenty extras take indexes 16 to 35
            // and the grid has 36 entries.
            for (int i = 0; i < 20; i++)
            {
                Data.obstacles.Add(ScriptableObject.CreateInstance<ObstacleData>());
                Data.obstacles[16 + i].name = "Extra" + i;
                Data.obstacles[16 + i].isUnlocked = true;
            }
            Run("press Select\npress LB\npress LB\nwait 0.04");
            ScreenDataGridMenu grid = ((ScreenDataPanelObstacles)Screen.panels[3]).gridMenu;
            // The grid is five cells wide. A -1 at cell 0 stays put, five pushes right cross the
            // row end to cell 5, and two pushes up go 5 to 0 and then stop at the top row.
            Move("Horizontal", -1, 1);
            Move("Horizontal", 1, 5);
            Assert.True(grid.menuItems[5].isSelected);
            Move("Vertical", 1, 2);
            Assert.True(grid.menuItems[0].isSelected);
            Move("Vertical", -1, 6);
            // Index 30 is one past the 30 cells: the grid moved down one whole row.
            Assert.True(grid.menuItems[25].isSelected);
            Assert.Equal(-2f, grid.scrollBarKnob.transform.localPosition.y, 3);
            // From data index 30, one more push down reaches 35 (Extra19, the last entry) and
            // scrolls a second row, so the selection still sits in cell 25. The next push finds
            // nothing below and stays, so the knob moves only one more step of -2.
            Move("Vertical", -1, 2);
            Assert.True(grid.menuItems[25].isSelected);
            Assert.Equal(-4f, grid.scrollBarKnob.transform.localPosition.y, 3);
            Assert.Contains("panelObstacles/itemTitle: Extra19", Run("show"));
        }
    }
}

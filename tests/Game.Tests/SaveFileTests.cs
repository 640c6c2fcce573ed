/*
 * Checks saving and loading of Data through the save file under dataPath. The first test sets
 * progress of many kinds, saves, resets, loads and compares. Other tests write the file themselves
 * with BinaryFormatter, through WriteSave or directly, holding text or an object of another type,
 * to see what LoadData accepts, refuses or ignores. The last test checks counts drawn from the
 * built-in data without any file.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 18: the save file and the progress queries.</summary>
    public class SaveFileTests : GameTest
    {
        [Fact]
        public void SaveThenLoadRestoresProgressById()
        {
            Data.stages[0].bestTime = 123.5f;
            Data.stages[0].levels[1].isBeaten = true;
            Data.mementos[0].isUnlocked = true;
            Data.obstacles[2].isUnlocked = true;
            Data.UnlockAchievement("workaholic");
            Data.UnlockTalent("doublejump");
            Data.UnlockMemo("level2a");
            Data.numTotalDeaths = 7;
            Data.timePlayed = 61.25f;
            Data.playerData.DoneCutScene("intro");
            Data.SaveData();

            // Resetting between save and load makes each restored value come from the file.
            Data.ResetData();
            Assert.True(Data.LoadData());

            Assert.Equal(123.5f, Data.stages[0].bestTime);
            Assert.True(Data.stages[0].levels[1].isBeaten);
            // Items left unset must stay false, so loading sets only what the file holds.
            Assert.False(Data.stages[0].levels[0].isBeaten);
            Assert.True(Data.mementos[0].isUnlocked);
            Assert.False(Data.mementos[1].isUnlocked);
            Assert.True(Data.obstacles[2].isUnlocked);
            Assert.True(Data.GetAchievement("workaholic").isUnlocked);
            Assert.True(Data.talents[0].isUnlocked);
            Assert.True(Data.GetMemo("level2a").isUnlocked);
            Assert.Equal(7, Data.numTotalDeaths);
            Assert.Equal(61.25f, Data.timePlayed);
            Assert.True(Data.playerData.HasDoneCutScene("intro"));
        }

        [Fact]
        public void FileOfAnotherTypeIsRefused()
        {
            using (FileStream stream = File.Create(Path.Combine(dataPath, Data.fileName)))
            {
#pragma warning disable SYSLIB0011
                new BinaryFormatter().Serialize(stream, new System.Collections.Generic.List<string> { "x" });
#pragma warning restore SYSLIB0011
            }
            // A list of strings is not a save, and LoadData returns false.
            Assert.False(Data.LoadData());
            // The refused file was closed, so the game can write its save again.
            Data.SaveData();
            Assert.True(Data.LoadData());
        }

        [Fact]
        public void UnknownIdsAreIgnoredAndMissingItemsKept()
        {
            Data.mementos[1].isUnlocked = true;
            // The text sets play time and deaths, names an unknown memento id and unlocks memento
            // 0 by its id; memento 1, absent from the text, keeps its unlock.
            WriteSave("{\"playerData\":{\"timePlayed\":5,\"numTotalDeaths\":2},\"mementos\":{\"nosuch\":{\"isUnlocked\":true},\"" + Data.mementos[0].id + "\":{\"isUnlocked\":true}}}");

            Assert.True(Data.LoadData());
            Assert.True(Data.mementos[0].isUnlocked);
            Assert.True(Data.mementos[1].isUnlocked);
            Assert.Equal(2, Data.numTotalDeaths);
        }

        [Fact]
        public void TextThatIsNotTheSaveIsNotLoaded()
        {
            WriteSave("not json");
            Assert.False(Data.LoadData());
            // With the file deleted, LoadData also returns false.
            File.Delete(Path.Combine(dataPath, Data.fileName));
            Assert.False(Data.LoadData());
        }

        [Fact]
        public void ProgressQueriesAnswerFromTheData()
        {
            // The lamp sits in two office levels: listed once.
            Assert.Equal(8, Data.GetObstaclesAtStage(0).Count);
            Assert.Equal(6, Data.GetMementosAtStage(0).Count);
            Data.stages[0].levels[2].isBeaten = true;
            // With level 2 beaten the stage's maximum level index is 3, and completion reads 3/45.
            Assert.Equal(3, Data.GetStageMaxLevelIndex(0));
            Assert.Equal(3f / 45f, Data.levelCompletion);
            Data.mementos[0].isUnlocked = true;
            // Unlocking memento 0 gives exactly one unlocked memento at stage 0, while stage 1 has
            // no unlocked obstacles.
            Assert.Single(Data.GetUnlockedMementosAtStage(0));
            Assert.Empty(Data.GetUnlockedObstaclesAtStage(1));
            Assert.Equal(1, Data.numMementosUnlocked);
        }

        void WriteSave(string text)
        {
            using (FileStream stream = File.Create(Path.Combine(dataPath, Data.fileName)))
            {
#pragma warning disable SYSLIB0011
                new BinaryFormatter().Serialize(stream, text);
#pragma warning restore SYSLIB0011
            }
        }
    }
}

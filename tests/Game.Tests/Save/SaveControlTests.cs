/*
 * These tests cover the save layer, which writes objects as JSON files named by table and token in
 * SaveFolder and reads them back. The first test saves ENumber64 and PeriodicityNumber values
 * through SaveManager, changes them, and shows that Release writes the change made before it but
 * not one made after it. It also shows that a stored value edited by hand reads back as 0. The
 * second test uses a fresh SaveControl for missing saves, separate files per table and token, and
 * a JsonException on truncated JSON.
 */
using System;
using System.IO;
using System.Text.Json;
using Framework.Save;
using Framework.Utils;
using Xunit;

namespace Game.Tests.Save
{
    public class SaveControlTests : EngineTest
    {
        public class Holder
        {
            public ENumber64 gold;
            public PeriodicityNumber counter;
        }

        [Fact]
        public void SavedNumbersReadBackValidAndReleaseWritesLaterProgress()
        {
            var day = new DateTime(2024, 3, 5);
            var data = new Holder { gold = new ENumber64(500), counter = new PeriodicityNumber(0) };
            // Checking the counter against that day with 3 leaves it reading 3 for that day, as
            // the assertions after the reload show.
            data.counter.CheckTime(day, 3);
            SaveManager.Instance.Save(SaveData.AccountGameData, data, "tok");
            // This change is made after Save, and it still reaches the file through Release: the
            // reload reads 500 + 20 = 520.
            data.gold.Add(20);
            SaveManager.Instance.Release();

            var read = SaveManager.Instance.Load<Holder>(SaveData.AccountGameData, "tok");
            Assert.True(read.gold.IsValid);
            Assert.Equal(520, read.gold.Read);
            Assert.Equal(3, read.counter.Read);
            Assert.True(read.counter.IsToday(day));

            // After that Release the earlier object is no longer written: its Add(1) leaves 520 on
            // disk, not 521.
            data.gold.Add(1);
            SaveManager.Instance.Release();
            var file = Path.Combine(SaveFolder, "AccountGameData_tok.json");
            var text = File.ReadAllText(file);
            Assert.Contains("\"_value\":520", text);

            // Editing the stored value by hand makes it read back as 0 instead of 900.
            File.WriteAllText(file, text.Replace("\"_value\":520", "\"_value\":900"));
            Assert.Equal(0, SaveManager.Instance.Load<Holder>(SaveData.AccountGameData, "tok").gold.Read);
        }

        [Fact]
        public void EachTableAndTokenHasItsOwnFileAndACorruptOneThrows()
        {
            var store = new SaveControl<SaveData>();
            // With no file, the store reports no save and Load returns null.
            Assert.False(store.HasSave(SaveData.AccountSystemData, "tok"));
            Assert.Null(store.Load<Holder>(SaveData.AccountSystemData, "tok"));

            store.Save(SaveData.AccountSystemData, new Holder { gold = new ENumber64(7) }, "tok");
            store.Save(SaveData.AccountSystemData, new Holder { gold = new ENumber64(8) }, "tokLast");
            Assert.True(store.HasSave(SaveData.AccountSystemData, "tok"));
            // The same token under another table points to a different file, so it has no save.
            Assert.False(store.HasSave(SaveData.AccountGameData, "tok"));
            Assert.Equal(7, store.Load<Holder>(SaveData.AccountSystemData, "tok").gold.Read);
            Assert.Equal(8, store.Load<Holder>(SaveData.AccountSystemData, "tokLast").gold.Read);

            // The file is cut off in the middle of a property name. Loading it throws instead of
            // returning a default.
            File.WriteAllText(Path.Combine(SaveFolder, "AccountSystemData_tok.json"), "{\"gold\":{\"_va");
            Assert.ThrowsAny<JsonException>(() => store.Load<Holder>(SaveData.AccountSystemData, "tok"));
        }
    }
}

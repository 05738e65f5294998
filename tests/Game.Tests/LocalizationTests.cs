/*
 * Loads the game's data assets into a new localization manager and reads texts back by key,
 * checking shipped English strings. SetUpEnglish gives each call a new data folder and loads every
 * asset. It clears the static Instance before adding a new manager component, puts every
 * ScLocalizationData asset into the private supportedLanguagesData array and then calls
 * SetUpManager. Both tests start from that set-up and read only through the manager's Get methods.
 */
using System.Linq;
using System.Reflection;
using GameHost;
using UnityEngine;
using Xunit;

namespace GameTests
{
    // The shipped English texts, loaded as at set-up: SetUpManager picks the saved language among the data assets.
    public class LocalizationTests
    {
        static ScLocalizationManager SetUpEnglish()
        {
            // Each call starts from a new, empty data folder, so nothing saved by an earlier test
            // is read back.
            GameRun.UseDataFolder();
            var data = new GameData(GameData.FindDataFolder());
            data.LoadAll();
            ScLocalizationManager.Instance = null;
            var manager = new GameObject("LocalizationManager").AddComponent<ScLocalizationManager>();
            typeof(ScLocalizationManager).GetField("supportedLanguagesData", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(manager, data.All<ScLocalizationData>().ToArray());
            manager.SetUpManager();
            return manager;
        }

        [Fact]
        public void GeneralUiAndItemTextsReadBackByKey()
        {
            ScLocalizationManager loc = SetUpEnglish();
            ScGeneralText day = loc.GetText("day_mode");
            Assert.Equal("day_mode", day.Key);
            Assert.Equal(BoxType.Notification, day.TextSet[0].BoxType);
            Assert.False(string.IsNullOrEmpty(day.TextSet[0].Text));
            Assert.NotNull(loc.GetText(CommonMessages.confirm_purchase.ToString()).TextSet[0].OptionTwo);
            Assert.Equal("AM", loc.GetUIText("clock_am").InterfaceText);
            ScItemText bean = loc.GetItemText("item_003");
            Assert.Equal("item_003", bean.ItemKey);
            Assert.Equal("Moon Bean", bean.ItemName);
            // An unknown item key does not throw: the text that comes back carries the key
            // missing_item.
            Assert.Equal("missing_item", loc.GetItemText("item_unknown").ItemKey);
        }

        [Fact]
        public void WorldTextsAreKeyedBySaveId()
        {
            ScLocalizationManager loc = SetUpEnglish();
            Assert.Equal("Hermy", loc.GetNPCText("npc_0").Name);
            Assert.Equal("Vera", loc.GetNPCText("npc_1").Name);
            Assert.Equal("First Steps", loc.GetQuestText("quest_001").QuestName);
            Assert.Equal("Bigger Backpack", loc.GetUpgradeText("upgrade_001").UpgradeName);
            Assert.Equal("Space Rocks", loc.GetCollectionText("collection_001").CollectionName);
            Assert.NotEmpty(loc.GetCineText("Cine_Intro").CineDialogue);
            Assert.NotEmpty(loc.GetLocationText(ScLocationManager.GREY_PLANET_ID).LocationCheckpointNames);
        }
    }
}

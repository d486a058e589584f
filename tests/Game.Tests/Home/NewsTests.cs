/*
 * Covers the news system through home. CreateNews adds entries to the account's news data, the
 * news panel pages through them, and showing an entry marks it read and can clear the home marker.
 * One test drives the panel and reloads the save to confirm that read marks persist. The other
 * draws past the size of the news table to check that a repeated entry counts as unread again.
 */
using System.Linq;
using Framework.UI;
using TMPro;
using UnityEngine;
using Xunit;
using static Game.Tests.Home.HomeTests;

namespace Game.Tests.Home
{
    /// <summary>The news view opened from home: wrap-around paging, read marks and the home marker.</summary>
    public class NewsTests : EngineTest
    {
        [Fact]
        public void NewsButton_PagesWithWrapAround_MarksEachShownRead_AndTheHomeMarkerGoesWhenAllAreRead()
        {
            StartGame(); // home creates the first news
            // Home has already made one news entry, and two more bring the total to three distinct
            // ids.
            NewsEventSystem.NewsEventSystem.Instance.CreateNews(2);
            var news = Account.Instance.AccountGameData.PlayerNewsData;
            Assert.Equal(3, news.NewsIds.Distinct().Count());
            var marker = GameObject.Find("IsReadNew");
            Click("NewsBtn");
            Run(0.5f);
            string Title() => GameObject.Find("CanvasGroup/Canvas/NewsPanel/Window/Title").GetComponent<TMP_Text>().text;
            // The panel opens on the first id, and titles keeps NewsIds order so the indexes below
            // follow paging.
            var titles = news.NewsIds.Select(id => news.GetNews(id).Title).ToArray();
            Assert.Equal(titles[0], Title());
            // Prev from the first entry wraps to the last one, index 2, and Next wraps back to 0.
            Click("PrevBtn");
            Assert.Equal(titles[2], Title());
            Click("NextBtn");
            Assert.Equal(titles[0], Title());
            // Entries 0 and 2 have been shown, but entry 1 is unread, so the marker stays.
            Assert.True(marker.activeSelf); // one still unread
            Click("NextBtn");
            Assert.Equal(titles[1], Title());
            Assert.False(marker.activeSelf);

            Click("CanvasGroup/Canvas/NewsPanel/Window/CloseBtn");
            Run(0.1f);
            // The close press starts a shrink: the view is still open after 0.1 seconds and closed
            // by 0.3.
            Assert.True(UIManager.Instance.IsOpenedView("NewsPanel")); // the window shrinks first
            Run(0.2f);
            Assert.False(UIManager.Instance.IsOpenedView("NewsPanel"));
            ResetGame();
            // After a reload from the save, all three ids are still read.
            Assert.Equal(3, Account.Instance.AccountGameData.PlayerNewsData.ReadIds.Count);
        }

        [Fact]
        public void CreateNews_DrawsEveryNewsOnce_ThenRepeats_WhenTheTableIsUsedUp_ARepeatUnreadAgain()
        {
            StartGame(); // home creates the first news
            int rows = RofManagerConfig.Instance.RofNewsEventTable.RowNum;
            var news = Account.Instance.AccountGameData.PlayerNewsData;
            // rows - 1 more draws on top of home's first use every table row exactly once.
            NewsEventSystem.NewsEventSystem.Instance.CreateNews(rows - 1);
            Assert.Equal(rows, news.NewsIds.Distinct().Count());
            var marker = GameObject.Find("IsReadNew");
            news.NewsIds.ForEach(NewsEventSystem.NewsEventSystem.Instance.ReadNews);
            Assert.False(marker.activeSelf);
            // One draw past the table repeats an id. The marker comes back and ReadIds drops to
            // rows - 1, so the repeated id was taken off the read list.
            NewsEventSystem.NewsEventSystem.Instance.CreateNews(1);
            Assert.Equal(rows + 1, news.NewsIds.Count);
            Assert.True(marker.activeSelf);
            Assert.Equal(rows - 1, news.ReadIds.Count);
            Assert.DoesNotContain(Logs, l => l.StartsWith("Error"));
        }
    }
}

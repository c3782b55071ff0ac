/*
 * Checks the summoner's panel calls against a host whose one published view is bound to the static
 * SummonedPanel type. Each test builds a fresh host with NewHost and calls Summoner with the
 * view's name. It then reads back the view's flags and the host's Operations log, which records
 * each panel call as text in the order it was made.
 */
using Fusion;
using PanelSummoner;
using Xunit;

namespace Apps.Tests
{
    public static class SummonedPanel
    {
        /// <summary>
        /// Static, so it keeps its value from one test to the next; NewHost clears it.
        /// </summary>
        public static string Message;

        public static void ShowMessage(string message)
        {
            Message = message;
        }
    }

    public class PanelSummonerTests
    {
        const string Name = "Bridge.App.Scenes";

        static Host NewHost()
        {
            var host = new Host();
            host.UI.PublishedViews.Add(new PublishedView(Name, typeof(SummonedPanel)));
            // Links the host to a new App through a feature. The Summoner calls below are given no
            // host, so they reach the published view through this link.
            new App().Features.Add(new Feature { Host = host });
            SummonedPanel.Message = null;
            return host;
        }

        [Fact]
        public void SummonPanelShowsTheTabThenThePanel()
        {
            var host = NewHost();
            Summoner.SummonPanel(Name, "Left");
            var view = host.UI.PublishedViews[0];
            Assert.True(view.IsShown && view.IsTabVisible);
            Assert.Equal("Left", view.Location);
            // The log shows the tab is made visible before the panel is shown at the given
            // location.
            Assert.Equal(new[] { "Panels_SetIsTabVisible(Bridge.App.Scenes, True)", "Panels_Show(Bridge.App.Scenes, Left, True)" }, host.Operations);
        }

        [Fact]
        public void SetPanelVisibilitySetsOnlyTheTab()
        {
            var host = NewHost();
            Summoner.SummonPanel(Name);
            Summoner.SetPanelVisibility(Name, false);
            Assert.False(host.UI.PublishedViews[0].IsTabVisible);
            Assert.True(host.UI.PublishedViews[0].IsShown);
        }

        [Fact]
        public void ReleasePanelHidesTheTabThenThePanel()
        {
            var host = NewHost();
            Summoner.SummonPanel(Name);
            // Clears the summon's entries so only the release's calls are compared.
            host.Operations.Clear();
            Summoner.ReleasePanel(Name);
            Assert.False(host.UI.PublishedViews[0].IsShown || host.UI.PublishedViews[0].IsTabVisible);
            Assert.Equal(new[] { "Panels_SetIsTabVisible(Bridge.App.Scenes, False)", "Panels_Hide(Bridge.App.Scenes)" }, host.Operations);
        }

        [Fact]
        public void InvokeCallsThePanelsStaticMethod()
        {
            NewHost();
            Summoner.Invoke(Name, "ShowMessage", new object[] { "hello" });
            Assert.Equal("hello", SummonedPanel.Message);
        }

        [Fact]
        public void AnUnknownPanelNameLeavesEverythingAsItWas()
        {
            var host = NewHost();
            // An unmatched name neither throws nor logs anything, and Invoke then calls no method.
            Summoner.SummonPanel("No.Such.Panel");
            Summoner.Invoke("No.Such.Panel", "ShowMessage", new object[] { "lost" });
            Assert.False(host.UI.PublishedViews[0].IsShown || host.UI.PublishedViews[0].IsTabVisible);
            Assert.Empty(host.Operations);
            Assert.Null(SummonedPanel.Message);
        }
    }
}

// Example: does the Fusion host's part (one published panel view) and calls Summoner on it,
// printing the panel's state after each call.
using System;
using Fusion;
using PanelSummoner;

namespace FusionHost
{
    public static class ScenesPanel
    {
        /// <summary>
        /// ShowMessage writes this field, so Print can show whether Invoke reached the panel type.
        /// </summary>
        public static string Message = "";

        public static void ShowMessage(string message)
        {
            Message = message;
        }
    }

    public static class Program
    {
        /// <summary>
        /// The panel is published under this name, and every Summoner call below uses it except the
        /// last two.
        /// </summary>
        const string Name = "Bridge.App.Scenes";

        public static void Main()
        {
            var host = new Host();
            host.UI.PublishedViews.Add(new PublishedView(Name, typeof(ScenesPanel)));
            new App().Features.Add(new Feature { Host = host });

            Summoner.SummonPanel(Name, "Left");
            Print(host, "SummonPanel(Left)");
            Summoner.SetPanelVisibility(Name, false);
            Print(host, "SetPanelVisibility(false)");
            Summoner.SetPanelVisibility(Name, true);
            Print(host, "SetPanelVisibility(true)");
            Summoner.ReleasePanel(Name);
            Print(host, "ReleasePanel");
            Summoner.Invoke(Name, "ShowMessage", new object[] { "hello" });
            Print(host, "Invoke(ShowMessage, hello)");

            // No view is published under this name; the Print after these two calls shows what
            // they did to the published view and to the host.
            Summoner.SummonPanel("No.Such.Panel", "Right");
            Summoner.Invoke("No.Such.Panel", "ShowMessage", new object[] { "lost" });
            Print(host, "SummonPanel and Invoke on No.Such.Panel");
        }

        static void Print(Host host, string call)
        {
            // The view at index 0 is the only published view, so it is the panel under test.
            var view = host.UI.PublishedViews[0];
            Console.WriteLine(call + ": shown=" + view.IsShown + " tabVisible=" + view.IsTabVisible
                + " location=" + view.Location + " message=" + ScenesPanel.Message);
            Console.WriteLine("  host ran: " + string.Join("; ", host.Operations));
            // The list is cleared after printing, so each output line shows only what the host ran
            // for that one call.
            host.Operations.Clear();
        }
    }
}

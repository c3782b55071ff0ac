using System;
using System.Linq;
using System.Reflection;
using Fusion;

namespace PanelSummoner
{
    public static class Summoner
    {
        /// <summary>
        /// Each delegate's name and parameter list select the host operation host.Invoke runs, so
        /// renaming or reshaping one changes which call is made.
        /// </summary>
        private delegate void Panels_Hide(string viewName);
        private delegate void Panels_SetIsTabVisible(string viewName, bool tabVisible);
        private delegate void Panels_Show(string viewName, string location = null, bool showWithOthers = false);

        public static void Invoke(string panelName, string methodName, object[] arguments)
        {
            try
            {
                // An unmatched panelName gives null here, and the next line then throws into the
                // catch below, so nothing is invoked.
                var panel = GetHost().UI.PublishedViews.Where(view => view.ViewName == panelName).FirstOrDefault();
                // Only public static methods are found, so no panel instance is needed; a missing
                // method gives null and ends in the catch.
                var methodInfo = panel.ViewType.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public);
                methodInfo.Invoke(null, arguments);
            }
            catch (Exception exc)
            {
                exc.ToString();
            }
        }

        /// <summary>
        /// Closes and releases a reference to the specified panel, provided it is resident in the Host.
        /// </summary>
        /// <param name="panelName">Registered name of target panel, e.g. "Bridge.App.Scenes"</param>
        public static void ReleasePanel(string panelName)
        {
            IHost host = GetHost();
            if (host != null)
            {
                // The tab is made invisible before the panel is hidden.
                host.Invoke<Panels_SetIsTabVisible>(method => method(panelName, false));
                host.Invoke<Panels_Hide>              (method => method(panelName));
            }
        }

        /// <summary>
        /// Sets the visibility state of a panel.
        /// </summary>
        /// <param name="panelName">Registered name of target panel, e.g. "Bridge.App.Scenes"</param>
        /// <param name="visible">True to enable visibility, false to disable.</param>
        public static void SetPanelVisibility(string panelName, bool visible)
        {
            IHost host = GetHost();
            if (host != null)
            {
                host.Invoke<Panels_SetIsTabVisible>(method => method(panelName, visible));
            }
        }

        /// <summary>
        /// Shows or hides the specified panel.  It remains resident between calls; this is not unloading.
        /// </summary>
        /// <param name="panelName">Registered name of target panel, e.g. "Bridge.App.Scenes"</param>
        /// <param name="location">Docking head identifier.  Values can include the head's UI name ("Left", "Right", "Top", "Bottom")
        /// or a custom string, e.g. "Clairvoyance Panels"</param>
        /// <param name="showWithOthers">True to display this panel in its tab column in front of other tabs in the column, false to
        /// show it behind (to the right or below) existing ones.  If AutoHide is set, this flag is forcible the other way.</param>
        public static void SummonPanel(string panelName, string location = null, bool showWithOthers = true)
        {
            IHost host = GetHost();
            if (host != null)
            {
                // The tab is made visible before Show, reversing the order used in ReleasePanel.
                host.Invoke<Panels_SetIsTabVisible>(method => method(panelName, true));
                host.Invoke<Panels_Show>(method => method(panelName, location, showWithOthers));
            }
        }

        /// <summary>
        /// Retrieves a reference to the application Host.
        /// </summary>
        /// <returns>Application Host</returns>
        private static IHost GetHost()
        {
            try
            {
                // If no feature carries a Host, FirstOrDefault yields null and reading .Host
                // throws, so callers get null from the catch instead.
                return App.Current.Features.FirstOrDefault(feature => feature.Host != null).Host;
            }
            catch (Exception exc)
            {
                // The exception text is built but discarded, so every failure leaves callers with
                // only a null Host.
                exc.ToString();
                return null;
            }
        }
    }
}

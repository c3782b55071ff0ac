// Stand-in for the Fusion host: it keeps the published panels and, on Invoke, hands the caller a
// delegate bound to the panel operation that the delegate type's name selects (Panels_Show,
// Panels_Hide, Panels_SetIsTabVisible). An operation on a name no panel has does nothing.
// Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fusion
{
    public class Host : IHost
    {
        public HostUI UI { get; } = new HostUI();

        /// <summary>
        /// The operations run on a kept panel, in order, e.g. "Panels_Hide(Bridge.App.Scenes)".
        /// </summary>
        public List<string> Operations { get; } = new List<string>();

        public void Invoke<TDelegate>(Action<TDelegate> call)
        {
            // A name or signature with no operation makes CreateDelegate throw.
            MethodInfo operation = typeof(Host).GetMethod(typeof(TDelegate).Name, BindingFlags.Instance | BindingFlags.NonPublic);
            call((TDelegate)(object)Delegate.CreateDelegate(typeof(TDelegate), this, operation));
        }

        private void Panels_Show(string viewName, string location, bool showWithOthers)
        {
            var view = Find(viewName, "Panels_Show", location, showWithOthers);
            if (view != null)
            {
                view.IsShown = true;
                view.Location = location;
            }
        }

        private void Panels_Hide(string viewName)
        {
            var view = Find(viewName, "Panels_Hide");
            if (view != null)
            {
                view.IsShown = false;
            }
        }

        private void Panels_SetIsTabVisible(string viewName, bool tabVisible)
        {
            var view = Find(viewName, "Panels_SetIsTabVisible", tabVisible);
            if (view != null)
            {
                view.IsTabVisible = tabVisible;
            }
        }

        private PublishedView Find(string viewName, string operation, params object[] arguments)
        {
            var view = UI.PublishedViews.FirstOrDefault(v => v.ViewName == viewName);
            if (view != null)
            {
                Operations.Add(operation + "(" + string.Join(", ", new object[] { viewName }.Concat(arguments)) + ")");
            }
            return view;
        }
    }
}

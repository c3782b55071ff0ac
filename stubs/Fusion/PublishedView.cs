// Stand-in for a panel view published to the Fusion host: its name and type, and the state the
// host's panel operations set on it. Not the real product.
using System;

namespace Fusion
{
    public class PublishedView
    {
        public PublishedView(string viewName, Type viewType)
        {
            ViewName = viewName;
            ViewType = viewType;
        }

        public string ViewName { get; }

        public Type ViewType { get; }

        public bool IsShown { get; set; }

        public bool IsTabVisible { get; set; }

        public string Location { get; set; }
    }
}

// Stand-in for the Fusion host's UI: the panel views published to it. Not the real product.
using System.Collections.Generic;

namespace Fusion
{
    public class HostUI
    {
        public List<PublishedView> PublishedViews { get; } = new List<PublishedView>();
    }
}

// Stand-in for the Fusion application object: the running application (App.Current) and the
// features loaded into it. Not the real product.
using System.Collections.Generic;

namespace Fusion
{
    public class App
    {
        public App()
        {
            Current = this;
        }

        public static App Current { get; private set; }

        public List<Feature> Features { get; } = new List<Feature>();
    }
}

// Stand-in for the Fusion host interface: its UI (the published views) and Invoke, which runs the
// host operation named by the delegate type. Not the real product.
using System;

namespace Fusion
{
    public interface IHost
    {
        HostUI UI { get; }

        void Invoke<TDelegate>(Action<TDelegate> call);
    }
}

// Stand-in for a feature loaded into the Fusion application; a feature may carry the host.
// Not the real product.
namespace Fusion
{
    public class Feature
    {
        public IHost Host { get; set; }
    }
}

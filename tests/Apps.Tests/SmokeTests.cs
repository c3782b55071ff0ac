using Xunit;

namespace Apps.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void IdentifiersCompareById()
        {
            Assert.Equal(new Tekla.Structures.Identifier(3), new Tekla.Structures.Identifier(3));
        }
    }
}

using Xunit;
namespace AiO.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Loads() { Assert.NotNull(typeof(Inkjet.Diagnostics.ErrorManager)); }
    }
}

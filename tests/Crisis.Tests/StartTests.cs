using System.Linq;
using Crisis;
using Xunit;

namespace Crisis.Tests
{
    public class StartTests
    {
        [Fact]
        public void RandomGameReachesIndustryMap()
        {
            using (var g = new Game())
            {
                Assert.Equal(GameStateItem.StateName.TITLE, g.State);
                g.StartRandomGame(GameAttributeComplexList.GameLevel.MEDIUM);
                Assert.Equal(GameStateItem.StateName.STARTT_SUMMARY, g.State);
                g.Click("nextBtn");
                Assert.Equal(GameStateItem.StateName.INDUSTRY, g.State);
                Assert.Contains(g.Seen, f => f.Text == "Turn Summary");
            }
        }

    }
}

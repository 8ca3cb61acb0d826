using System.Linq;
using Crisis;
using Xunit;

namespace Crisis.Tests
{
    public class FlowTests
    {
        private static Game StartAtIndustry()
        {
            var g = new Game();
            g.StartRandomGame(GameAttributeComplexList.GameLevel.MEDIUM);
            g.Click("nextBtn");
            return g;
        }

        [Fact]
        public void CommanderBattleReturnsToDrawnIndustryMap()
        {
            using (var g = StartAtIndustry())
            {
                g.Click("commanderBtn:Western:face");
                Assert.Equal(GameStateItem.StateName.FRONTBATTLE_ORDERS, g.State);
                g.Click("nextBtn");
                Assert.Equal(GameStateItem.StateName.INDUSTRY, g.State);
                Assert.DoesNotContain(g.Drawn, d => d is TextButtonDrawer b && b.Name == FrontBattleScreen.BTN_DIST_MEDIUM);
            }
        }
    }
}

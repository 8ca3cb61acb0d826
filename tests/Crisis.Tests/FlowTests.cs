/*
 * Drives the game from the industry map by clicking drawn buttons, then checks the state machine
 * and the drawn list. A commander battle screen must return to a redrawn industry map and let the
 * turn end. The air orders screen must draw one select button per planned raid, night raids
 * included.
 */
using System.Linq;
using Crisis;
using Xunit;

namespace Crisis.Tests
{
    public class FlowTests
    {
        [Fact]
        public void CommanderBattleReturnsToDrawnIndustryMap()
        {
            using (var g = Game.AtIndustry())
            {
                int central = Utility.GetFrontByName(FrontItem.CENTRAL_FRONT).RegionsValue.CurIdxValue;
                // The name is matched by prefix, so this hits the first drawn button whose name
                // starts with the Western commander's face.
                g.Click("commanderBtn:Western:face");
                Assert.Equal(GameStateItem.StateName.FRONTBATTLE_ORDERS, g.State);
                g.Click("nextBtn");
                Assert.Equal(GameStateItem.StateName.INDUSTRY, g.State);
                // No medium-distance button is left in the drawn list, which shows the battle
                // screen's buttons were replaced.
                Assert.DoesNotContain(g.Drawn, d => d is TextButtonDrawer b && b.Name == FrontBattleScreen.BTN_DIST_MEDIUM);
                // Drawing the unopened Western front's battle screen leaves both fronts as they were.
                Assert.Equal(-1, Utility.GetFrontByName(FrontItem.WESTERN_FRONT).RegionsValue.CurIdxValue);
                Assert.Equal(central, Utility.GetFrontByName(FrontItem.CENTRAL_FRONT).RegionsValue.CurIdxValue);
                g.Control<System.Windows.Forms.Button>("endTurnButton").PerformClick();
                Assert.Equal(GameStateItem.StateName.PREVAIR_RESULTS, g.State);
            }
        }

        [Fact]
        public void AirScreenListsNightRaidsToo()
        {
            using (var g = Game.AtIndustry())
            {
                Utility.Work.UseNightBombers = true;
                Utility.Work.UseItalianBombers = false; // Italian bombers would take the night raid's place
                Utility.Work.DoRaidSetup();
                Assert.Contains(Utility.Work.Raids.TheListValue, r => r.RType == RaidItem.RaidType.NIGHT);
                g.Click("airBtn");
                Assert.Equal(GameStateItem.StateName.CURAIR_ORDERS, g.State);
                Assert.Equal(Utility.Work.Raids.GetCount(), g.Drawn.OfType<ImageButtonDrawer>().Count(b => b.Name.StartsWith(CurAirScreen.BTN_AIR_SELECTRAID)));
            }
        }
    }
}

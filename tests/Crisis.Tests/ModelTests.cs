/*
 * Checks three game-model rules: which unit families the ground and air screens draw, how a raid's
 * losses are split by side and by fighter or bomber, and what changes when the Allies take a
 * region. The Units helper builds a MilUnitList from (type, count, loss) tuples, so a raid can be
 * set up without a running game. The other tests run a random game through the Game harness and
 * read the drawers it recorded.
 */
using System.Collections.Generic;
using System.Linq;
using Crisis;
using Xunit;
using T = Crisis.MilUnitItem.UnitType;

namespace Crisis.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Each tuple becomes one MilUnitItem with its Loss set; no arguments give an empty list.
        /// </summary>
        private static MilUnitList Units(params (T type, int count, int loss)[] aUnits)
        {
            var l = new MilUnitList();
            foreach (var u in aUnits)
            {
                l.AddItem(new MilUnitItem(u.type, u.count) { Loss = u.loss });
            }
            return l;
        }

        private static List<T> DrawnUnits(Game g)
        {
            // Unit images are recognised by a drawer name ending in " unit"; the word before the
            // first space is handed to StringToUnitType to get the type back.
            return g.Drawn.OfType<ImageDrawer>().Where(d => d.Name.EndsWith(" unit"))
                .Select(d => MilUnitItem.StringToUnitType(d.Name.Split(' ')[0])).ToList();
        }

        [Fact]
        public void ScreensDrawEachUnitFamily()
        {
            using (var g = new Game())
            {
                g.StartRandomGame(GameAttributeComplexList.GameLevel.MEDIUM);
                g.Click("nextBtn");
                // After the Eastern commander is opened, at least one unit must be drawn, and
                // every drawn unit must be one of the four tank types.
                g.Click("commanderBtn:Eastern:face");
                Assert.NotEmpty(DrawnUnits(g));
                Assert.All(DrawnUnits(g), t => Assert.Contains(t, new[] { T.BASTANK, T.INTTANK, T.ADVTANK, T.MONSTERTANK }));
                g.Click("nextBtn");
                g.Click("airBtn");
                Assert.Equal(GameStateItem.StateName.CURAIR_ORDERS, g.State);
                // A throwaway one-unit MilUnitItem is built only so IsBomber can be asked of each
                // drawn type.
                Assert.Contains(DrawnUnits(g), t => new MilUnitItem(t, 1).IsBomber());
                Assert.Contains(DrawnUnits(g), t => t == T.BASFTR || t == T.INTFTR);
            }
        }

        [Fact]
        public void RaidLossesAreReportedPerSideAndFamily()
        {
            var raids = new RaidList();
            // The first list holds a bomber and a fighter, the second two fighters. JETFTR has a
            // Loss of 0, and since no call below returns it, units without losses give no counter.
            raids.AddItem(new RaidItem(1, 1, RaidItem.RaidSize.SMALL,
                Units((T.BASBMB, 10, 2), (T.INTFTR, 5, 1)), Units((T.ADVFTR, 5, 3), (T.JETFTR, 5, 0))));
            // As asserted here, the first flag picks the list (true the second, false the first)
            // and the second flag picks fighters (true) or bombers (false).
            Assert.Equal(T.ADVFTR, raids.GetLosses(true, true).Single().Type);
            Assert.Equal(T.INTFTR, raids.GetLosses(false, true).Single().Type);
            AirCounter bombers = raids.GetLosses(false, false).Single();
            // The bomber counter carries the loss, 2 of the 10 sent, as its Count and is marked
            // DEAD.
            Assert.Equal((T.BASBMB, 2, AirCounter.Status.DEAD), (bombers.Type, bombers.Count, bombers.Health));
        }

        [Fact]
        public void RegionsTakenByTheAlliesLeaveTheReich()
        {
            using (var g = new Game())
            {
                g.StartRandomGame(GameAttributeComplexList.GameLevel.MEDIUM);
                foreach (string front in new[] { "Eastern", "Southern" })
                {
                    RegionList regions = Utility.Work.Fronts.GetFrontByName(front).RegionsValue;
                    // The first Axis region with at least one site is picked, so the site-index
                    // checks below have a site to find.
                    RegionItem region = regions.TheListValue.First(r => r.OwnerValue == Utility.Side.AXIS && r.SitesValue.GetCount() > 0);
                    regions.CountRegionsPerSide(out int axis, out int allied);

                    // The empty ResultLine list only collects messages; the change of owner is
                    // checked on the region object itself.
                    GroundCombatTable.SetAlliedOwner(front, region.IdValue, new List<ResultLine>());

                    Assert.Equal(FrontItem.WhichAlliedSide(front), region.OwnerValue);
                    regions.CountRegionsPerSide(out int axisAfter, out int alliedAfter);
                    // Exactly one region moves across, so, for example, 9 Axis and 4 Allied become
                    // 8 and 5.
                    Assert.Equal((axis - 1, allied + 1), (axisAfter, alliedAfter));
                    // The captured region's sites must leave the ToSiteIndexes(true) list and
                    // appear in the ToSiteIndexes(false) list.
                    Assert.DoesNotContain(Utility.Work.Fronts.ToSiteIndexes(true), si => si.Site.RegionNumValue == region.IdValue);
                    Assert.Contains(Utility.Work.Fronts.ToSiteIndexes(false), si => si.Site.RegionNumValue == region.IdValue);
                }
            }
        }
    }
}

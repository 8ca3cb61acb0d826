/*
 * Checks the screen that shows the previous turn's air results, reached either by ending a turn or
 * from the menu. Texts and RaidButtons read what the screen drew from the harness's Drawn list.
 * AssertShowsRaid selects one raid and compares its drawn target, HP, bomb damage and Axis losses
 * with the stored raid. Another test sends every fighter on two day raids and checks that each
 * raid record keeps both the planes sent and their losses, measured against what returned to the
 * pool. The menu tests cover a turn with raids, the counter-offensive entry, and a turn with none.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crisis;
using Xunit;

namespace Crisis.Tests
{
    public class PrevAirTests
    {
        private static List<string> Texts(Game g)
        {
            return g.Drawn.OfType<TextDrawer>().Select(t => t.Text).ToList();
        }

        private static List<string> RaidButtons(Game g)
        {
            // Raid buttons can be drawn as image or text buttons, so both drawer kinds are
            // searched for names starting with BTN_AIR_SELECTRAID and a colon.
            return g.Drawn.OfType<ImageButtonDrawer>().Select(b => b.Name).Concat(g.Drawn.OfType<TextButtonDrawer>().Select(b => b.Name))
                .Where(n => n.StartsWith(CurAirScreen.BTN_AIR_SELECTRAID + ":")).ToList();
        }

        /// <summary>Each raid shown by its own button and, once selected, its target, losses and HP.</summary>
        private static void AssertShowsRaid(Game g, int aIdx)
        {
            RaidItem ri = Utility.Work.PreviousRaids[aIdx];
            // The target is looked up in PreviousFronts, not Fronts, matching where the raid
            // record's site lives.
            SiteItem site = Utility.Work.PreviousFronts.GetSiteById(ri.TargetSiteIdValue);
            g.Click(Utility.PackButtonNameGeneral(CurAirScreen.BTN_AIR_SELECTRAID, aIdx.ToString(), ""));
            List<string> texts = Texts(g);
            // Ending with "aid at " matches both the "Raid at " and the "Night raid at " headings.
            Assert.Contains(texts, t => t.EndsWith("aid at " + site.NameValue));
            Assert.Contains("Target HP " + site.HpValue + " -> " + site.HpAfterCombatValue + " (of " + site.MaxHpValue + ")", texts);
            Assert.Contains(texts, t => t.StartsWith("Raid was ") && t.EndsWith("bomb damage " + ri.BombDamage));
            MilUnitList lossL;
            string axisLoss = ri.AxisPlanesValue.BuildLossString(false, out lossL);
            // BuildLossString(false, ...) gives the Axis loss text, and an empty string is shown
            // as "none". lossL is not checked.
            Assert.Contains("Axis losses: " + (axisLoss.Length > 0 ? axisLoss : "none"), texts);
        }

        [Fact]
        public void EndTurnShowsEveryRaidThenNextGoesOnToTheOffensives()
        {
            using (var g = Game.AtIndustry())
            {
                // PerformClick followed by DoEvents lets work queued by the click run before the
                // state is read.
                g.Control<Button>("endTurnButton").PerformClick();
                Application.DoEvents();
                Assert.Equal(GameStateItem.StateName.PREVAIR_RESULTS, g.State);
                int count = Utility.Work.PreviousRaids.GetCount();
                Assert.True(count > 0);
                Assert.Equal(count, RaidButtons(g).Count);
                // Every index is visited, so each raid's button and details are checked once.
                for (int i = count - 1; i >= 0; i--)
                {
                    AssertShowsRaid(g, i);
                }

                g.Click("nextBtn");
                // Depending on what the turn produced, Next can lead to front battle orders, a
                // turn summary or the industry map.
                Assert.Contains(g.State, new[] { GameStateItem.StateName.FRONTBATTLE_ORDERS,
                    GameStateItem.StateName.STARTT_SUMMARY, GameStateItem.StateName.INDUSTRY });
            }
        }

        [Fact]
        public void RaidRecordHoldsThePlanesSentAndAllTheirLosses()
        {
            using (var g = Game.AtIndustry())
            {
                // Every fighter is sent: the basic and intermediate ones to one day raid, where
                // they fight as two groups, and a single advanced one to another.
                Utility.Work.AxisPlanes.AddToStock(new MilUnitItem(MilUnitItem.UnitType.ADVFTR, 1));
                // Picks the first two raids that are not NIGHT. At least two must exist; otherwise
                // raids[1] is out of range.
                int[] raids = Enumerable.Range(0, Utility.Work.Raids.GetCount()).Where(i => Utility.Work.Raids[i].RType != RaidItem.RaidType.NIGHT).Take(2).ToArray();
                g.Menu("currentAirSituationToolStripMenuItem");
                g.Click(Utility.PackButtonNameGeneral(CurAirScreen.BTN_AIR_SELECTRAID, raids[0].ToString(), ""));
                g.Click(Utility.PackButtonNameGeneral(CurAirScreen.BTN_AIR_ADJUSTCOUNT, MilUnitItem.UnitType.BASFTR.ToString(), "ll"));
                g.Click(Utility.PackButtonNameGeneral(CurAirScreen.BTN_AIR_ADJUSTCOUNT, MilUnitItem.UnitType.INTFTR.ToString(), "ll"));
                // The second raid is selected before the ADVFTR adjustment, so that fighter goes
                // there and not to the first raid.
                g.Click(Utility.PackButtonNameGeneral(CurAirScreen.BTN_AIR_SELECTRAID, raids[1].ToString(), ""));
                g.Click(Utility.PackButtonNameGeneral(CurAirScreen.BTN_AIR_ADJUSTCOUNT, MilUnitItem.UnitType.ADVFTR.ToString(), "ll"));
                // These lists are read before the turn ends and give the counts sent to each raid.
                MilUnitList[] sent = raids.Select(i => new MilUnitList(Utility.Work.Raids[i].AxisPlanesValue)).ToArray();
                g.Click("facBtn");
                g.Control<Button>("endTurnButton").PerformClick();
                Application.DoEvents();

                // The pool now holds only the survivors of the fighters sent.
                for (int r = 0; r < raids.Length; r++)
                {
                    MilUnitList record = Utility.Work.PreviousRaids[raids[r]].AxisPlanesValue;
                    foreach (MilUnitItem s in sent[r])
                    {
                        // A type with no survivors may be missing from the pool; the null then
                        // counts as 0 returned.
                        int back = Utility.Work.AxisPlanes.GetType(s.TypeValue)?.CountValue ?? 0;
                        Assert.Equal(s.CountValue, record.GetType(s.TypeValue).CountValue);
                        // Loss must equal sent minus returned. For example, 6 sent with 4 back
                        // records a loss of 2. This holds only because every fighter of each type
                        // was sent.
                        Assert.Equal(s.CountValue - back, record.GetType(s.TypeValue).Loss);
                    }
                }
            }
        }

        [Fact]
        public void MenuShowsLastTurnsRaidsAndNextReturnsToIndustry()
        {
            using (var g = Game.AtIndustry())
            {
                g.Control<Button>("endTurnButton").PerformClick();
                Application.DoEvents();
                // Next is pressed until the industry map returns; the limit of 60 presses ends a
                // walk that never arrives.
                for (int i = 0; i < 60 && g.State != GameStateItem.StateName.INDUSTRY; i++)
                {
                    g.Click("nextBtn");
                }
                Assert.Equal(GameStateItem.StateName.INDUSTRY, g.State);
                // The counter-offensive choice stores its air losses as a raid on no site at index 0.
                Utility.Work.SubtractAirLosses(5);

                g.Menu("prevTurnAirCombatResultsToolStripMenuItem");
                Assert.Equal(GameStateItem.StateName.PREVAIR_RESULTS, g.State);
                // Last turn's raids, not the ones now set up for this turn.
                Assert.Equal(Utility.Work.PreviousRaids.GetCount(), RaidButtons(g).Count);
                Assert.Contains(Texts(g), t => t.StartsWith("Raid at ") || t.StartsWith("Night raid at "));
                // Index 1 is checked as a real raid, because index 0 holds the counter-offensive
                // losses.
                AssertShowsRaid(g, 1);
                g.Click(Utility.PackButtonNameGeneral(CurAirScreen.BTN_AIR_SELECTRAID, "0", ""));
                Assert.Contains("Counter-offensive air losses", Texts(g));

                g.Click("nextBtn");
                Assert.Equal(GameStateItem.StateName.INDUSTRY, g.State);
                // Back on the industry map, no Next button is drawn.
                Assert.DoesNotContain(g.Drawn, d => d is TextButtonDrawer && ((TextButtonDrawer)d).Name.StartsWith("nextBtn"));
            }
        }

        [Fact]
        public void MenuWithNoRaidsLastTurnSaysSoAndNextReturnsToIndustry()
        {
            using (var g = Game.AtIndustry())
            {
                g.Menu("prevTurnAirCombatResultsToolStripMenuItem");
                Assert.Equal(GameStateItem.StateName.PREVAIR_RESULTS, g.State);
                // A game just at industry has had no previous turn, so the screen says so and
                // draws no raid buttons.
                Assert.Contains("No air raids last turn", Texts(g));
                Assert.Empty(RaidButtons(g));

                g.Click("nextBtn");
                Assert.Equal(GameStateItem.StateName.INDUSTRY, g.State);
            }
        }
    }
}

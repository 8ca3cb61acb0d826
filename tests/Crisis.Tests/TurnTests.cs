/*
 * Plays whole turns through the Game harness: End Turn is pressed, then nextBtn, until the state
 * is back at INDUSTRY. Step and turn limits make a stuck screen fail an assertion instead of
 * looping without end. The first test records the states and battle-screen titles it passes. The
 * second snapshots each front after combat and checks the previous-turn records against it. The
 * theory opens each menu screen and checks that its back button returns to the industry map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crisis;
using Xunit;
using S = Crisis.GameStateItem.StateName;

namespace Crisis.Tests
{
    public class TurnTests
    {
        [Fact]
        public void EndTurnRunsTheTurnBackToTheIndustryMap()
        {
            using (var g = Game.AtIndustry(GameAttributeComplexList.GameLevel.EASY))
            {
                var states = new HashSet<S>();
                var titles = new List<string>();
                // Turns are ended until an offensive has been fought to its end.
                for (int turn = 0; turn < 10 && !titles.Any(t => t.Contains("End of Offensive")); turn++)
                {
                    DateTime date = Utility.Work.CurrentTurn;
                    g.Control<Button>("endTurnButton").PerformClick();
                    // Up to 60 presses per turn; a turn that never gets back fails the INDUSTRY
                    // assertion below.
                    for (int step = 0; step < 60 && g.State != S.INDUSTRY; step++)
                    {
                        states.Add(g.State);
                        if (g.State == S.FRONTBATTLE_ORDERS)
                        {
                            // The title is the drawn text containing " Front, ", and its ending
                            // (Week 1, Results, End of Offensive) tells the battle screens apart.
                            titles.Add(g.Drawn.OfType<TextDrawer>().First(t => t.Text.Contains(" Front, ")).Text);
                            // The resolve button is drawn only on some battle screens; when it is
                            // there, Hold and then a full-left distribution are chosen before
                            // moving on.
                            if (g.Drawn.Any(d => d is TextButtonDrawer b && b.Name == FrontBattleScreen.BTN_RESOLVE_HOLD))
                            {
                                g.Click(FrontBattleScreen.BTN_RESOLVE_HOLD);
                                g.Click(FrontBattleScreen.BTN_DIST_FULLLEFT);
                                Assert.Equal(FlankList.Distribution.FULL_LEFT, Utility.Work.Flanks.CurrentDistribution);
                            }
                        }
                        g.Click("nextBtn");
                    }
                    Assert.Equal(S.INDUSTRY, g.State);
                    // Each completed turn moves the current turn forward by exactly one month.
                    Assert.Equal(date.AddMonths(1), Utility.Work.CurrentTurn);
                }
                // The first argument is the superset, so this checks that all three states were
                // passed through.
                Assert.Subset(states, new HashSet<S> { S.PREVAIR_RESULTS, S.FRONTBATTLE_ORDERS, S.STARTT_SUMMARY });
                Assert.Contains(titles, t => t.EndsWith("Week 1"));
                Assert.Contains(titles, t => t.EndsWith("Results"));
                Assert.Contains(titles, t => t.EndsWith("End of Offensive"));
                Assert.Contains(g.Seen, f => f.Text == "Turn Summary");
            }
        }

        [Fact]
        public void PreviousTurnGroundScreenShowsTheTurnFought()
        {
            using (var g = Game.AtIndustry(GameAttributeComplexList.GameLevel.EASY))
            {
                // Maneuver keeps a front quiet; Hold on the Eastern front makes its offensive
                // certain, and an Eastern front left with 3 panzers loses regions to it.
                foreach (FrontItem f in Utility.Work.Fronts) f.CommanderValue.Resolve = Commander.RESOLVE_MANEUVER;
                FrontItem east = Utility.Work.Fronts.GetFrontByName("Eastern");
                // The Eastern front is left with only 3 panzers, so its armies and retreat are
                // easy to predict.
                east.AxisArmiesValue = new MilUnitList();
                east.AxisArmiesValue.AddToStock(new MilUnitItem(MilUnitItem.UnitType.BASTANK, 3));
                // Opens the Eastern commander's screen, where Hold is set before returning.
                g.Click("commanderBtn:Eastern:face");
                g.Click(FrontBattleScreen.BTN_RESOLVE_HOLD);
                g.Click("nextBtn");
                for (int turn = 0; turn < 2; turn++)
                {
                    DateTime date = Utility.Work.CurrentTurn;
                    var afterCombat = new Dictionary<string, string>();
                    g.Control<Button>("endTurnButton").PerformClick();
                    for (int step = 0; step < 60 && g.State != S.INDUSTRY; step++)
                    {
                        // Rewritten on each of these screens, so the last snapshot holds the
                        // fronts after the turn's combat.
                        if (g.State == S.PREVAIR_RESULTS || g.State == S.FRONTBATTLE_ORDERS)
                        {
                            foreach (FrontItem f in Utility.Work.Fronts)
                            {
                                int axis, allied;
                                f.RegionsValue.CountRegionsPerSide(out axis, out allied);
                                afterCombat[f.NameValue] = f.AxisArmiesValue.ToXML() + f.AlliedArmiesValue.ToXML() + axis + "/" + allied;
                            }
                        }
                        g.Click("nextBtn");
                    }
                    // The situation map shows the previous turn's ground results, which are
                    // checked against the snapshot.
                    g.Menu("situationMapToolStripMenuItem");
                    // The screen is dated with the turn that was just fought, not the new one.
                    Assert.Contains(g.Drawn, d => d is TextDrawer t && t.Text == Utility.FormatWordTime(date));
                    foreach (FrontItem f in Utility.Work.Fronts)
                    {
                        Assert.Equal(afterCombat[f.NameValue], f.PrevAxisArmiesValue.ToXML() + f.PrevAlliedArmiesValue.ToXML()
                            + f.PrevAxisTerritoriesValue + "/" + f.PrevAlliedTerritoriesValue);
                    }
                    int losses = east.PrevAxisLossesValue.GetTotalCount() + east.PrevAlliedLossesValue.GetTotalCount();
                    // Losses happen only in the first turn, when the Hold offensive is fought; the
                    // second turn stays quiet.
                    Assert.Equal(turn == 0, losses > 0);
                    // In the first turn the Eastern front's axis retreat is all 3 panzers; in the
                    // second it is 0.
                    Assert.Equal(turn == 0 ? 3 : 0, east.PrevAxisRetreatValue);
                    g.Click("nextBtn");
                    // Every resolve is reset to Maneuver before the next turn so that the second
                    // turn stays quiet.
                    foreach (FrontItem f in Utility.Work.Fronts) f.CommanderValue.Resolve = Commander.RESOLVE_MANEUVER;
                }
            }
        }

        /// <summary>
        /// Each case gives a menu item, the screen it must open and the button that leads back from
        /// that screen.
        /// </summary>
        [Theory]
        [InlineData("prevTurnIndustrialResultsToolStripMenuItem", S.PRODUCTION, "nextBtn")]
        [InlineData("scoreBoardMenuItem", S.STARTT_SUMMARY, "nextBtn")]
        [InlineData("situationMapToolStripMenuItem", S.PREVGROUND_RESULTS, "nextBtn")]
        [InlineData("currentTurnGroundSituationToolStripMenuItem", S.CURGROUND_ORDERS, "facBtn")]
        [InlineData("prevTurnAirCombatResultsToolStripMenuItem", S.PREVAIR_RESULTS, "nextBtn")]
        [InlineData("currentAirSituationToolStripMenuItem", S.CURAIR_ORDERS, "facBtn")]
        public void MenuScreenReturnsToTheIndustryMap(string aMenu, S aScreen, string aBack)
        {
            using (var g = Game.AtIndustry(GameAttributeComplexList.GameLevel.EASY))
            {
                g.Menu(aMenu);
                Assert.Equal(aScreen, g.State);
                g.Click(aBack);
                Assert.Equal(S.INDUSTRY, g.State);
                // The drawn airBtn shows that the industry map was drawn again, not only that the
                // state changed.
                Assert.Contains(g.Drawn, d => d is ImageButtonDrawer b && b.Name == "airBtn");
            }
        }
    }
}

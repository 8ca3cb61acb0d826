/*
 * Drives the industry map through the Game harness: each test installs scripted dialog answers,
 * clicks a site and then checks the site, the influence points and the item list in the shared
 * Utility.Work state. The click opens SiteForm modally, so g.Answer must be set before ClickSite
 * for buttons inside that dialog to be pressed. Upgrade steps then open SiteUpgradeForm, which is
 * answered by the second action given to Steps. Values captured inside the steps are asserted
 * after ClickSite, so the tests rely on the click returning only once every dialog it opened has
 * been answered and closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crisis;
using Xunit;

namespace Crisis.Tests
{
    /// <summary>
    /// A site clicked on the industry map: SiteForm and, from its Upgrade button, SiteUpgradeForm.
    /// </summary>
    public class SiteTests
    {
        /// <summary>Clicks the site's button; a raided site is clicked on its site area inside the crosshairs.</summary>
        private static void ClickSite(Game g, string aSite)
        {
            // One packed name serves both ways of reaching the site: matching a drawn
            // DoubleImageButtonDrawer's InnerName, and the plain Click by name.
            string name = Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_SITE, aSite, ExtendedSiteItem.TYPE_SITE);
            // Rectangle is a struct, so FirstOrDefault yields Rectangle.Empty when no drawer
            // matches, and the IsEmpty check below relies on that.
            Rectangle r = g.Drawn.OfType<DoubleImageButtonDrawer>().Where(d => d.InnerName == name).Select(d => d.InnerRect).FirstOrDefault();
            // Clicks the centre of the inner rect; for example, X 100 and Width 40 give 100 + 20 =
            // 120.
            if (r.IsEmpty) g.Click(name); else g.ClickAt(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
        }

        /// <summary>
        /// Answers: runs the step for a SiteForm or SiteUpgradeForm once, posted to the dialog's own
        /// loop so a dialog it opens is answered too, then closes the dialog if the step left it open
        /// (a SiteUpgradeForm with Abort, which SiteForm passes on); any other dialog gets OK.
        /// </summary>
        private static Func<Form, DialogResult?> Steps(Action<SiteForm> aSite, Action<SiteUpgradeForm> aUpgrade = null)
        {
            // The answerer may be asked about the same form more than once, and this set keeps the
            // step from being posted twice.
            var done = new HashSet<Form>();
            return f =>
            {
                // A SiteUpgradeForm with no upgrade step falls through to null, so it gets OK like
                // any unrelated dialog.
                Action step = (f is SiteForm s) ? () => aSite(s) : (f is SiteUpgradeForm u && aUpgrade != null) ? () => aUpgrade(u) : (Action)null;
                if (step == null) return DialogResult.OK;
                if (done.Add(f)) f.BeginInvoke((Action)(() =>
                {
                    step();
                    // Setting DialogResult on a modal form closes it, so Visible is checked first;
                    // a step that already closed the dialog keeps the result it set.
                    if (f.Visible) { f.DialogResult = (f is SiteForm) ? DialogResult.Cancel : DialogResult.Abort; }
                }));
                // Null leaves the dialog open for the posted step, which decides how it closes.
                return null;
            };
        }

        /// <summary>
        /// PerformClick runs the button's Click handler synchronously, so a press that opens a
        /// dialog blocks here until that dialog closes; a disabled button does not fire.
        /// </summary>
        private static void Press(Control aForm, string aButton) { Game.Get<Button>(aForm, aButton).PerformClick(); }

        /// <summary>
        /// A tile is an UpgradeControl, and it is chosen by pressing its own symbolBtn.
        /// </summary>
        private static void Tile(SiteUpgradeForm f, string aTile) { Press(Game.Get<UpgradeControl>(f, aTile), "symbolBtn"); }

        /// <summary>
        /// Reads from the shared Utility.Work state, so the returned item shows changes the dialogs
        /// made.
        /// </summary>
        private static SiteItem Site(string aName) { return Utility.Work.Fronts.GetSiteByName(aName); }

        [Fact]
        public void UpgradeBuysAnAffordableSizeAndSpendsTheInfluenceShown()
        {
            using (var g = Game.AtIndustry())
            {
                SiteItem s = Site("Gottingen");
                // With 10 influence and a cost of 20, the upgrade still goes through and leaves 10
                // − 20 = −10.
                Utility.Work.InfluencePoints = 10;
                string cost = null, max = null;
                g.Answer = Steps(f => Press(f, "upgradeButton"), u =>
                {
                    Tile(u, "largeUpgrade");
                    // The labels are read after the tile is chosen and before update is pressed,
                    // while the dialog still shows them.
                    cost = Game.Get<Label>(u, "curCostLbl").Text;
                    max = Game.Get<Label>(u, "maxSpendLbl").Text;
                    Press(u, "updateButton");
                });
                ClickSite(g, "Gottingen");
                Assert.Equal("Current Upgrade Cost:   20 Influence", cost);
                Assert.EndsWith(" 25", max);
                // Gottingen ends as a large air base at 20 of 20 hp with 20 influence spent.
                Assert.Equal(new object[] { SiteItem.SType.AIRBAS, SiteItem.FacSize.LRG, 20, 20, -10 },
                    new object[] { s.TypeValue, s.FacSizeValue, s.HpValue, s.MaxHpValue, Utility.Work.InfluencePoints });
                // Closing the dialogs leaves the game on the industry map.
                Assert.Equal(GameStateItem.StateName.INDUSTRY, g.State);
            }
        }

        [Fact]
        public void CityUpgradeStartsFromAMediumFighterFactoryAndTakesTypeAndSizeTiles()
        {
            using (var g = Game.AtIndustry())
            {
                SiteItem s = Site("Dresden");
                Assert.Equal(SiteItem.SType.GENERAL, s.TypeValue);
                // 60 − 50 = 10 is left after the type and size change, as asserted below.
                Utility.Work.InfluencePoints = 60;
                bool preselected = false;
                g.Answer = Steps(f => Press(f, "upgradeButton"), u =>
                {
                    // Recorded before any tile is pressed, so it shows whether the dialog opens
                    // with an upgrade already selectable.
                    preselected = Game.Get<Button>(u, "updateButton").Enabled;
                    Tile(u, "basPzUpgrade");
                    Tile(u, "largeUpgrade");
                    Press(u, "updateButton");
                });
                ClickSite(g, "Dresden");
                Assert.True(preselected);
                Assert.Equal(new object[] { SiteItem.SType.PZBAS, SiteItem.FacSize.LRG, 20, 20, 10 },
                    new object[] { s.TypeValue, s.FacSizeValue, s.HpValue, s.MaxHpValue, Utility.Work.InfluencePoints });
            }
        }

        [Fact]
        public void InvalidOrUnchangedUpgradeIsRefusedAndChangesNothing()
        {
            using (var g = Game.AtIndustry())
            {
                SiteItem s = Site("Gottingen");
                // Captured so that the final assertion can prove neither refused attempt spent
                // influence.
                int influence = Utility.Work.InfluencePoints;
                var results = new List<DialogResult>();
                // The update button is disabled in both cases, and PerformClick would not fire it,
                // so the handler is called through reflection.
                MethodInfo update = typeof(SiteUpgradeForm).GetMethod("updateButton_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                Action<SiteUpgradeForm> apply = u =>
                {
                    Assert.False(Game.Get<Button>(u, "updateButton").Enabled);
                    update.Invoke(u, new object[] { null, EventArgs.Empty });
                    // The handler's verdict is read from DialogResult, which is No for both
                    // refusals.
                    results.Add(u.DialogResult);
                };
                // Unchanged: the dialog opens on the site's own type and size.
                g.Answer = Steps(f => Press(f, "upgradeButton"), apply);
                ClickSite(g, "Gottingen");
                // Invalid: a smaller size than the site has.
                s.FacSizeValue = SiteItem.FacSize.LRG;
                g.Answer = Steps(f => Press(f, "upgradeButton"), u => { Tile(u, "intFtrUpgrade"); Tile(u, "mediumUpgrade"); apply(u); });
                ClickSite(g, "Gottingen");
                // Only the error lines are compared, in the order the two attempts were made.
                Assert.Equal(new[] { "Error: No Upgrade", "Error: Invalid Upgrade" }, g.ResultLines().Where(l => l.StartsWith("Error")));
                Assert.Equal(new[] { DialogResult.No, DialogResult.No }, results.ToArray());
                // The type, size, 16 hp and unchanged influence show that the site kept its
                // starting values.
                Assert.Equal(new object[] { SiteItem.SType.AIRBAS, SiteItem.FacSize.LRG, 16, 16, influence },
                    new object[] { s.TypeValue, s.FacSizeValue, s.HpValue, s.MaxHpValue, Utility.Work.InfluencePoints });
            }
        }

        [Fact]
        public void RepairUsesTheTurnsRepairItemOnTheSite()
        {
            using (var g = Game.AtIndustry())
            {
                SiteItem s = Site("Gottingen");
                // Starting below full hp lets the repair show: 10 rises to 14.
                s.HpValue = 10;
                g.Answer = Steps(f => Press(f, "repairButton"));
                ClickSite(g, "Gottingen");
                Assert.Equal(14, s.HpValue);
                // Only the AA item is left, so the turn's repair item was used up.
                Assert.Equal(new[] { ReichData.AA_ITEM }, Utility.Work.Data.mItems);
                bool enabled = true;
                // The second step only reads the button, so Steps closes SiteForm with Cancel
                // afterwards.
                g.Answer = Steps(f => enabled = Game.Get<Button>(f, "repairButton").Enabled);
                ClickSite(g, "Gottingen");
                // With this turn's repair item gone, the repair button is disabled.
                Assert.False(enabled);
            }
        }

        [Fact]
        public void AddAAUsesTheTurnsAAItemOnTheSite()
        {
            using (var g = Game.AtIndustry())
            {
                g.Answer = Steps(f => Press(f, "addAAButton"));
                ClickSite(g, "Gottingen");
                Assert.Equal(AirCombatTables.AaType.LIGHT, Site("Gottingen").AALevel);
                // The AA item is used up and only the repair item is left.
                Assert.Equal(new[] { ReichData.REPAIR_ITEM }, Utility.Work.Data.mItems);
            }
        }

        [Fact]
        public void MoveAACostsInfluenceAndReturnsTheItem()
        {
            using (var g = Game.AtIndustry())
            {
                SiteItem s = Site("Gottingen");
                // Starting at MEDIUM, the move drops the site to LIGHT.
                s.AALevel = AirCombatTables.AaType.MEDIUM;
                int influence = Utility.Work.InfluencePoints;
                g.Answer = Steps(f => Press(f, "moveAABtn"));
                ClickSite(g, "Gottingen");
                Assert.Equal(AirCombatTables.AaType.LIGHT, s.AALevel);
                Assert.Equal(influence - 5, Utility.Work.InfluencePoints);
                // Two AA items are now held, which shows the move returned one to the list.
                Assert.Equal(2, Utility.Work.Data.mItems.Count(i => i == ReichData.AA_ITEM));
            }
        }

        [Fact]
        public void AirRaidOpensTheAirScreenOnTheSitesRaid()
        {
            using (var g = Game.AtIndustry())
            {
                // Picks the first raid, by index, that is not a ground attack, so the raid button
                // leads to the air screen.
                RaidItem raid = Enumerable.Range(0, Utility.Work.Raids.GetCount()).Select(i => Utility.Work.Raids[i])
                    .First(r => r.RType != RaidItem.RaidType.GROUND_ATTACK);
                SiteItem s = Utility.Work.Raids.GetSiteByRaidId(raid.RaidIdValue);
                g.Answer = Steps(f => Press(f, "raidBtn"));
                ClickSite(g, s.NameValue);
                Assert.Equal(GameStateItem.StateName.CURAIR_ORDERS, g.State);
                // The air screen opens on the index that FindTargetSiteId gives for this site.
                Assert.Equal(Utility.Work.Raids.FindTargetSiteId(s.IdValue), g.Control<MapDrawController>("mController").mCurAirScreen.CurrentIdx);
            }
        }
    }
}

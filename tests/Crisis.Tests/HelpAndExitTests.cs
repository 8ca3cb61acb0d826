/*
 * Drives the main window through the About item and the exit-confirmation dialog. The Game
 * harness's Answer hook chooses how each dialog closes, and its Seen list shows which dialogs
 * appeared. Closing is checked three ways: Cancel keeps the window open, No closes it, and Yes
 * closes it. A save file is written only when a game is running.
 */
using System.Linq;
using System.Windows.Forms;
using Crisis;
using Xunit;

namespace Crisis.Tests
{
    public class HelpAndExitTests
    {
        [Fact]
        public void AboutShowsTheWindowTitleAndClosesWithOk()
        {
            using (var g = new Game())
            {
                g.Menu("aboutToolStripMenuItem1");
                // Single fails if the About dialog appeared zero times or more than once.
                AboutForm about = g.Seen.OfType<AboutForm>().Single();
                Assert.Contains(about.Controls.OfType<Label>(), l => l.Text == g.Main.Text);
                Assert.Equal(DialogResult.OK, about.DialogResult);
            }
        }

        [Fact]
        public void ClosingAsksToSaveAndCancelStays()
        {
            using (var g = new Game())
            {
                // Cancel on the confirmation keeps the form undisposed, so the same window can be
                // closed again below with a different answer.
                g.Answer = f => DialogResult.Cancel;
                g.Main.Close();
                Assert.Contains(g.Seen, f => f.Text == "Confirm Exit");
                Assert.False(g.Main.IsDisposed);

                g.Answer = f => DialogResult.No;
                g.Main.Close();
                Assert.True(g.Main.IsDisposed);
            }
        }

        [Fact]
        public void ClosingOnTheTitleScreenWithYesQuitsWithoutSaving()
        {
            // The save file is removed first, so its absence afterwards shows that Yes wrote
            // nothing while Utility.Work is null.
            System.IO.File.Delete("gamesav.xml");
            Utility.Work = null; // no game yet, as when the program starts
            using (var g = new Game())
            {
                g.Answer = f => DialogResult.Yes;
                g.Main.Close();
                Assert.True(g.Main.IsDisposed);
                Assert.False(System.IO.File.Exists("gamesav.xml"));
            }
        }

        [Fact]
        public void ClosingWithYesSavesTheGameAndQuits()
        {
            System.IO.File.Delete("gamesav.xml");
            using (var g = new Game())
            {
                g.StartRandomGame(GameAttributeComplexList.GameLevel.EASY);
                // Only the exit confirmation gets Yes; every other dialog raised while closing is
                // answered OK.
                g.Answer = f => f.Text == "Confirm Exit" ? DialogResult.Yes : DialogResult.OK;
                g.Main.Close();
                Assert.True(g.Main.IsDisposed);
                // ReadFile returning true shows that the close wrote a save file that reads back.
                Assert.True(new WorkingValues().ReadFile("gamesav.xml"));
            }
        }
    }
}

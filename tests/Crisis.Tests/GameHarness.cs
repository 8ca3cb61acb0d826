/*
 * Runs the real main window in the test process and drives it as a player would: clicking drawn
 * map buttons by name, clicking menu items, and reading private fields through reflection. A timer
 * started before the window answers each modal dialog that opens, so code that calls ShowDialog
 * returns without a user. Every answered dialog is kept in Seen for the tests to inspect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crisis;

// The game keeps its state in statics (Utility), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Crisis.Tests
{
    /// <summary>
    /// Runs the program's own main window under the test's thread. Modal dialogs are answered by
    /// Answer (by default every dialog gets OK), and each one is recorded in Seen.
    /// </summary>
    public sealed class Game : IDisposable
    {
        public Form1 Main { get; private set; }
        /// <summary>
        /// Returning null leaves that dialog open, and a later tick asks again.
        /// </summary>
        public Func<Form, DialogResult?> Answer = f => DialogResult.OK;
        public List<Form> Seen = new List<Form>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, also inside a modal dialog's message loop.
        /// This is what lets dialogs be answered while ShowDialog blocks.
        /// </summary>
        private readonly Timer mTimer = new Timer { Interval = 20 };

        public Game()
        {
            mTimer.Tick += (s, e) => AnswerOpenDialogs();
            mTimer.Start();
            Main = new Form1();
            Main.Show();
            // Processes the messages queued by showing the window before the test goes on.
            Application.DoEvents();
        }

        private void AnswerOpenDialogs()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                // Only visible modal dialogs count. The tag stops a dialog that has not closed yet
                // from being answered and recorded twice.
                if (f == Main || !f.Modal || f.Tag as string == "answered" || !f.Visible)
                {
                    continue;
                }
                DialogResult? dr = Answer(f);
                if (dr == null)
                {
                    continue;
                }
                f.Tag = "answered";
                Seen.Add(f);
                // Setting DialogResult on a modal form closes it, and that value is what
                // ShowDialog returns.
                f.DialogResult = dr.Value;
            }
        }

        /// <summary>The text lines of every ResultBox shown so far.</summary>
        public List<string> ResultLines()
        {
            // Each line is prefixed with its box's title; for example, a title Results and a line
            // X give "Results: X".
            return Seen.OfType<ResultBox>()
                .SelectMany(r => Get<List<ResultLine>>(r, "mLines").Select(l => r.Text + ": " + l.Text)).ToList();
        }

        public static T Get<T>(object aObj, string aField)
        {
            Type t = aObj.GetType();
            // Walks up the base types until one declares the field, so private fields of a base
            // class can be read.
            while (t.GetField(aField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
            {
                t = t.BaseType;
            }
            return (T)t.GetField(aField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(aObj);
        }

        public T Control<T>(string aField)
        {
            return Get<T>(Main, aField);
        }

        public MapDrawControl Map { get { return Control<MapDrawControl>("mapDrawControl1"); } }

        public List<Drawer> Drawn { get { return Get<List<Drawer>>(Map, "mDrawL"); } }

        /// <summary>Clicks the map where the drawn button with that name (or name prefix) is.</summary>
        public void Click(string aName)
        {
            Rectangle r = Drawn.Select(ButtonRect).FirstOrDefault(x => x.Key != null && x.Key.StartsWith(aName)).Value;
            // If no button matches, the message lists every named button drawn, to show what was
            // on screen.
            Assert(r != Rectangle.Empty, "no button " + aName + " among " + string.Join(",", Drawn.Select(ButtonRect).Where(x => x.Key != null).Select(x => x.Key)));
            // Clicks the centre of the rectangle: a button at (100, 40) sized 80 by 20 is clicked
            // at (140, 50).
            ClickAt(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
        }

        public void ClickAt(Point aPoint)
        {
            // Calls the map's private click handler directly, then DoEvents runs whatever the
            // click queued.
            Map.GetType().GetMethod("MouseClickAction", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Map, new object[] { aPoint });
            Application.DoEvents();
        }

        private static KeyValuePair<string, Rectangle> ButtonRect(Drawer d)
        {
            if (d is RadioButtonDrawer rb) return new KeyValuePair<string, Rectangle>(rb.Name, rb.OuterCircle);
            if (d is TextButtonDrawer tb) return new KeyValuePair<string, Rectangle>(tb.Name, tb.Rect);
            if (d is ImageButtonDrawer ib) return new KeyValuePair<string, Rectangle>(ib.Name, ib.Rect);
            if (d is DoubleImageButtonDrawer db) return new KeyValuePair<string, Rectangle>(db.Name, db.Rect);
            // Other drawers get a null name, and the callers filter them out.
            return new KeyValuePair<string, Rectangle>(null, Rectangle.Empty);
        }

        public void Menu(string aField)
        {
            Control<ToolStripMenuItem>(aField).PerformClick();
            Application.DoEvents();
        }

        /// <summary>A new game with a random start at the level, on the industry map.</summary>
        public static Game AtIndustry(GameAttributeComplexList.GameLevel aLevel = GameAttributeComplexList.GameLevel.MEDIUM)
        {
            var g = new Game();
            g.StartRandomGame(aLevel);
            g.Click("nextBtn");
            return g;
        }

        /// <summary>Starts a random game at the level from the title screen.</summary>
        public void StartRandomGame(GameAttributeComplexList.GameLevel aLevel)
        {
            Click(Utility.PackButtonNameGeneral("gametype", "random", aLevel.ToString()));
            Click("start");
        }

        public GameStateItem.StateName State { get { return Utility.Gsl.GetCurrentItem().CurStateValue; } }

        private static void Assert(bool aOk, string aMsg)
        {
            if (!aOk) throw new InvalidOperationException(aMsg);
        }

        public void Dispose()
        {
            // The timer stops first so that no tick touches forms that are being disposed.
            mTimer.Stop();
            Main.Dispose();
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                f.Dispose();
            }
        }
    }
}

/*
 * Paints a list of Drawer items onto one reused bitmap shown in the picture box, and maps mouse
 * clicks back to button names. Draw and DrawAreaOnly both replace the stored drawer list and
 * repaint it. A click passes its point through Utility.Arg1ExceptionLogging to MouseClickAction,
 * which hit-tests that same list and reports the result to Utility.Gsl.MouseClick. So the list
 * given to the most recent draw call decides what a click can hit. Init only stores a callback.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NLog;
using System.Drawing;
using BugComp;

namespace Crisis
{
    public partial class MapDrawControl : UserControl
    {
        // Fields
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// This is the single bitmap every redraw paints into, sized like the picture box (1490x720
        /// from the designer). RedrawMap returns this same object.
        /// </summary>
        public Bitmap DrawArea;
        /// <summary>
        /// Holds the list from the last Draw or DrawAreaOnly call. It is shared by redrawing and by
        /// click hit-testing, and starts empty, so a click before any draw matches nothing.
        /// </summary>
        private List<Drawer> mDrawL;
        private Action<string, Point> mOrdersRoutine;

        /// <summary>
        /// Constructor
        /// </summary>
        public MapDrawControl()
        {
            InitializeComponent();

            // setup sizes
            mDrawL = new List<Drawer>();
            // The size is read after InitializeComponent, so the bitmap matches the picture box's
            // designer size.
            DrawArea = new Bitmap(pictureBox1.Size.Width, pictureBox1.Size.Height);

            // Paints a placeholder of white with one diagonal line. The first redraw clears it to
            // green.
            using (Graphics tGraphics = Graphics.FromImage(DrawArea))
            {
                Pen tBlackPen = new Pen(Brushes.Black);
                tGraphics.Clear(Color.White);
                tGraphics.DrawLine(tBlackPen, 0, 0, 200, 200);
                tBlackPen.Dispose();
                tGraphics.Dispose();
            }

            // make sure it is setup
            pictureBox1.Image = DrawArea;
        }

        public void Init(Action<string, Point> aOrdersRoutine)
        {
            mOrdersRoutine = aOrdersRoutine;
        }

        /// <summary>
        /// Method to draw the entire thing, refreshes the map
        /// </summary>
        public bool Draw(List<Drawer> aDrawL)
        {
            // The list is stored before redrawing, so clicks test against the new list even if the
            // redraw then fails.
            mDrawL = aDrawL;
            // RedrawMap returns null when a drawer throws, and the picture box then keeps its
            // current image.
            Image tImage = RedrawMap();
            if (tImage != null)
            {
                pictureBox1.Image = tImage;
                return true;
            }
            return false;
        }

        /// <summary>
        /// update the draw area, but don't actually render it
        /// </summary>
        public Image DrawAreaOnly(List<Drawer> aDrawL)
        {
            mDrawL = aDrawL;
            // The bitmap is painted but not assigned to the picture box. The caller gets the
            // shared DrawArea or null.
            return RedrawMap();
        }

        /// <summary>
        /// Does the actual redrawing
        /// </summary>
        private Image RedrawMap()
        {
            try
            {
                using (Graphics tGraphics = Graphics.FromImage(DrawArea))
                {
                    // Clearing on every redraw keeps items from an earlier list off the map.
                    // Drawers paint in list order, so later items cover earlier ones.
                    tGraphics.Clear(Color.Green);

                    foreach (var tMapItem in mDrawL)
                    {
                        tMapItem.Draw(tGraphics);
                    }
                }
                return DrawArea;
            }
            catch (Exception ex)
            {
                // On failure the bitmap may already hold a partly drawn map.
                logger.Error("RedrawMap: got ex: " + ex);
                return null;
            }
        }

        /// <summary>
        /// Runs in a thread, handles any click events
        /// </summary>
        /// <param name="aLocation"></param>
        void MouseClickAction(object aLocation)
        {
            // The parameter is an object because the method is called through an Arg1Action
            // delegate. Anything that is not a Point is ignored.
            Point? tLocation = aLocation as Point?;
            if (!tLocation.HasValue)
            {
                return;
            }
            string tButtonName = null;
            List<Drawer> tClickHit = new List<Drawer>();
            // A drawer that is none of the four button types is never a hit. Each of the first
            // three checks uses continue once it finds a hit.
            foreach (var drawer in mDrawL)
            {
                RadioButtonDrawer tRButton = drawer as RadioButtonDrawer;
                if (tRButton != null)
                {
                    if (tRButton.OuterCircle.Contains(tLocation.Value))
                    {
                        tClickHit.Add(tRButton);
                        tButtonName = tRButton.Name;
                        continue;
                    }
                }

                TextButtonDrawer tTButton = drawer as TextButtonDrawer;
                if (tTButton != null)
                {
                    if (tTButton.Rect.Contains(tLocation.Value))
                    {
                        tClickHit.Add(tTButton);
                        tButtonName = tTButton.Name;
                        continue;
                    }
                }

                ImageButtonDrawer tIButton = drawer as ImageButtonDrawer;
                if (tIButton != null)
                {
                    if (tIButton.Rect.Contains(tLocation.Value))
                    {
                        tClickHit.Add(tIButton);
                        tButtonName = tIButton.Name;
                        continue;
                    }
                }

                DoubleImageButtonDrawer tDIButton = drawer as DoubleImageButtonDrawer;
                if (tDIButton != null)
                {
                    if (tDIButton.Rect.Contains(tLocation.Value))
                    {
                        tClickHit.Add(tDIButton);
                        tButtonName = tDIButton.Name;
                    }
                }
                
            }

            if (tClickHit.Count > 0)
            {
                // Only the first hit in list order counts. For example, if a radio button at index
                // 2 and a text button at index 5 both contain the point, index 2 wins. The name
                // set inside the loop is replaced here.
                tButtonName = GetButtonName(tClickHit[0], tLocation.Value);
                Utility.Gsl.MouseClick(tButtonName, tLocation.Value);
            }

        }

        /// <summary>
        /// Get the name of the button
        /// </summary>
        private string GetButtonName(Drawer drawer, Point aMouseLoc)
        {
            RadioButtonDrawer tRButton = drawer as RadioButtonDrawer;
            if (tRButton != null)
            {
                return tRButton.Name;
            }

            TextButtonDrawer tTButton = drawer as TextButtonDrawer;
            if (tTButton != null)
            {
                return tTButton.Name;
            }

            ImageButtonDrawer tIButton = drawer as ImageButtonDrawer;
            if (tIButton != null)
            {
                return tIButton.Name;
            }

            DoubleImageButtonDrawer tDIButton = drawer as DoubleImageButtonDrawer;
            if (tDIButton != null)
            {
                // A click inside the inner rectangle reports InnerName, and anywhere else in Rect
                // reports the outer Name.
                if (tDIButton.InnerRect.Contains(aMouseLoc))
                {
                    return tDIButton.InnerName;
                }
                else
                {
                    return tDIButton.Name;
                }
            }

            return "Unknown";
        }

        /// <summary>
        /// Handles a click on the map and passes the location on for processing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            // The click's X and Y go into a new Point, which is passed with MouseClickAction and
            // two label strings to Utility.Arg1ExceptionLogging.
            Utility.Arg1ExceptionLogging(new Utility.Arg1Action(MouseClickAction), new Point(e.X, e.Y), "pictureBox1_MouseClick", "ButtonDrawer Clicked");
        }
    }

}

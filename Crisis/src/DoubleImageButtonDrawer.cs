/*
 * Draws a bitmap button at a fixed position, optionally over a filled background rectangle. Each
 * parameterized constructor uses the bitmap's size to build Rect and two frame rectangles one and
 * two pixels outside it. It also records a second named rectangle and a pen pair. Draw uses only
 * the bitmap, its position and the background brush. Draw returns false and paints nothing while
 * Bm is null, which is the state left by the parameterless constructor.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Crisis {
    public class DoubleImageButtonDrawer : Drawer {
        public string Name { get; set; }
        public string InnerName { get; set; }
        public Bitmap Bm { get; set; }
        /// <summary>
        /// Set from the bitmap's width and height at construction, so it covers exactly the area
        /// the image is drawn over.
        /// </summary>
        public Rectangle Rect { get; set; }
        public Rectangle InnerRect { get; set; }
        /// <summary>
        /// One pixel outside Rect on every side, so it is two pixels wider and taller than Rect.
        /// </summary>
        public Rectangle outlineRect1 { get; set; }
        /// <summary>
        /// Two pixels outside Rect on every side; for example aX=10, aY=20 and a 32x16 bitmap give
        /// (8,18,36,20) here, (9,19,34,18) for outlineRect1 and (10,20,32,16) for Rect.
        /// </summary>
        public Rectangle outlineRect2 { get; set; }
        public Brush BackgroundBrush { get; set; }
        public Pen BorderPen { get; set; }
        public Pen BorderPen2 { get; set; }

        public DoubleImageButtonDrawer() : base() {
            Name = "";
            InnerName = "";
            Bm = null;
            Rect = Rectangle.Empty;
            InnerRect = Rectangle.Empty;
            outlineRect1 = Rectangle.Empty;
            outlineRect2 = Rectangle.Empty;
            BackgroundBrush = null;
            BorderPen = Pens.Black;
            BorderPen2 = Pens.LightGray;
        }
        public DoubleImageButtonDrawer(Control aParent,
                string aName, int aX, int aY, Bitmap aBm, Rectangle aInner, string aInnerName)
                : base(aX, aY) {
            Name = aName;
            InnerName = aInnerName;
            Bm = aBm;
            // aBm is read here, so each parameterized constructor needs a non-null bitmap.
            Rect = new Rectangle(aX, aY, aBm.Width, aBm.Height);
            InnerRect = new Rectangle(aInner.X, aInner.Y, aInner.Width, aInner.Height);
            outlineRect1 = new Rectangle(aX - 1, aY - 1, aBm.Width + 2, aBm.Height + 2);
            outlineRect2 = new Rectangle(aX - 2, aY - 2, aBm.Width + 4, aBm.Height + 4);
            BackgroundBrush = null;
            BorderPen = Pens.Black;
            BorderPen2 = Pens.LightGray;
        }
        public DoubleImageButtonDrawer(Control aParent,
                string aName, int aX, int aY, Bitmap aBm,
                Brush aBackgroundBrush, Rectangle aInner, string aInnerName)
                : base(aX, aY) {
            Name = aName;
            InnerName = aInnerName;
            Bm = aBm;
            Rect = new Rectangle(aX, aY, aBm.Width, aBm.Height);
            InnerRect = new Rectangle(aInner.X, aInner.Y, aInner.Width, aInner.Height);
            outlineRect1 = new Rectangle(aX - 1, aY - 1, aBm.Width + 2, aBm.Height + 2);
            outlineRect2 = new Rectangle(aX - 2, aY - 2, aBm.Width + 4, aBm.Height + 4);
            BackgroundBrush = aBackgroundBrush;
            BorderPen = Pens.Black;
            BorderPen2 = Pens.LightGray;
        }
        public DoubleImageButtonDrawer(Control aParent,
                string aName, int aX, int aY, Bitmap aBm,
                Brush aBackgroundBrush, Pen aBorderPen,
                Rectangle aInner, string aInnerName)
                : base(aX, aY) {
            Name = aName;
            InnerName = aInnerName;
            Bm = aBm;
            Rect = new Rectangle(aX, aY, aBm.Width, aBm.Height);
            InnerRect = new Rectangle(aInner.X, aInner.Y, aInner.Width, aInner.Height);
            outlineRect1 = new Rectangle(aX - 1, aY - 1, aBm.Width + 2, aBm.Height + 2);
            outlineRect2 = new Rectangle(aX - 2, aY - 2, aBm.Width + 4, aBm.Height + 4);
            BackgroundBrush = aBackgroundBrush;
            // This overload uses the same pen for both frames, where the other overloads default
            // to black and light gray.
            BorderPen = aBorderPen;
            BorderPen2 = aBorderPen;
        }
        public override bool Draw(Graphics g) {
            if (Bm == null) {
                return false;
            }
            // The fill comes before the image so the bitmap is painted on top of it.
            if (BackgroundBrush != null) {
                g.FillRectangle(BackgroundBrush, Rect);
            }
            g.DrawImage(Bm, X, Y);
            return true;
        }
        /// <summary>
        /// Reads Bm, so a bitmap must be set before this is called.
        /// </summary>
        public override string ToString() {
            return "DoubleImageB: Name='" + Name + "', X=" + X + ", Y=" + Y
                + " [" + Bm.PhysicalDimension.ToString() + "]";
        }
    }
}

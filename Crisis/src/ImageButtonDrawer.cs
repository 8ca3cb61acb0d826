/*
 * Draws a bitmap button at a fixed position inside a two-pixel frame, with an optional background
 * fill under the image. The constructors size Rect from the bitmap and derive two frame rectangles
 * one and two pixels outside it. Draw then paints the outer frame, the inner frame, the background
 * and the bitmap in that order, so each later layer sits on top. With the default pens the outer
 * frame is black and the inner one light gray. A null pen or brush skips only its own layer.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Crisis {
    public class ImageButtonDrawer : Drawer {
        public string Name { get; set; }
        public Bitmap Bm { get; set; }
        public Rectangle Rect { get; set; }
        /// <summary>
        /// Rect grown by one pixel per side; aX=10, aY=20 and a 32x16 bitmap give (9,19,34,18).
        /// </summary>
        public Rectangle outlineRect1 { get; set; }
        /// <summary>
        /// Rect grown by two pixels per side; the same input gives (8,18,36,20).
        /// </summary>
        public Rectangle outlineRect2 { get; set; }
        public Brush BackgroundBrush { get; set; }
        public Pen BorderPen { get; set; }
        public Pen BorderPen2 { get; set; }

        public ImageButtonDrawer() : base() {
            Name = "";
            Bm = null;
            Rect = Rectangle.Empty;
            outlineRect1 = Rectangle.Empty;
            outlineRect2 = Rectangle.Empty;
            BackgroundBrush = null;
            BorderPen = Pens.Black;
            BorderPen2 = Pens.LightGray;
        }
        public ImageButtonDrawer(Control aParent,
                string aName, int aX, int aY, Bitmap aBm)
                : base(aX, aY) {
            Name = aName;
            Bm = aBm;
            // Dereferences aBm, so a null bitmap cannot be passed to the parameterized
            // constructors.
            Rect = new Rectangle(aX, aY, aBm.Width, aBm.Height);
            outlineRect1 = new Rectangle(aX - 1, aY - 1, aBm.Width + 2, aBm.Height + 2);
            outlineRect2 = new Rectangle(aX - 2, aY - 2, aBm.Width + 4, aBm.Height + 4);
            BackgroundBrush = null;
            BorderPen = Pens.Black;
            BorderPen2 = Pens.LightGray;
        }
        public ImageButtonDrawer(Control aParent,
                string aName, int aX, int aY, Bitmap aBm,
                Brush aBackgroundBrush)
                : base(aX, aY) {
            Name = aName;
            Bm = aBm;
            Rect = new Rectangle(aX, aY, aBm.Width, aBm.Height);
            outlineRect1 = new Rectangle(aX - 1, aY - 1, aBm.Width + 2, aBm.Height + 2);
            outlineRect2 = new Rectangle(aX - 2, aY - 2, aBm.Width + 4, aBm.Height + 4);
            BackgroundBrush = aBackgroundBrush;
            BorderPen = Pens.Black;
            BorderPen2 = Pens.LightGray;
        }
        public ImageButtonDrawer(Control aParent,
                string aName, int aX, int aY, Bitmap aBm,
                Brush aBackgroundBrush, Pen aBorderPen)
                : base(aX, aY) {
            Name = aName;
            Bm = aBm;
            Rect = new Rectangle(aX, aY, aBm.Width, aBm.Height);
            outlineRect1 = new Rectangle(aX - 1, aY - 1, aBm.Width + 2, aBm.Height + 2);
            outlineRect2 = new Rectangle(aX - 2, aY - 2, aBm.Width + 4, aBm.Height + 4);
            BackgroundBrush = aBackgroundBrush;
            BorderPen = aBorderPen;
            // A single pen here draws both frames in one colour.
            BorderPen2 = aBorderPen;
        }
        public override bool Draw(Graphics g) {
            // Without a bitmap nothing is drawn, not even the frame.
            if (Bm == null) {
                return false;
            }
            if (BorderPen != null) {
                g.DrawRectangle(BorderPen, outlineRect2);
            }
            if (BorderPen2 != null) {
                g.DrawRectangle(BorderPen2, outlineRect1);
            }
            if (BackgroundBrush != null) {
                g.FillRectangle(BackgroundBrush, Rect);
            }
            g.DrawImage(Bm, X, Y);
            return true;
        }
        /// <summary>
        /// Needs Bm to be set, as it reads the bitmap's physical dimension.
        /// </summary>
        public override string ToString() {
            return "ImageB: Name='" + Name + "', X=" + X + ", Y=" + Y
                + " [" + Bm.PhysicalDimension.ToString() + "]";
        }
    }
}

/*
 * Draws an axis-aligned rectangle at the base position with its own width and height. Fill chooses
 * whether it is filled with ItemBrush or outlined with ItemPen; it is never both.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Crisis {
    public class RectangleDrawer : Drawer {
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Fill { get; set; }
        public Brush ItemBrush { get; set; }
        public Pen ItemPen { get; set; }

        public RectangleDrawer() : base() {
            Width = 0;
            Height = 0;
            Fill = false;
            ItemBrush = null;
            ItemPen = null;
        }
        public RectangleDrawer(int aX, int aY, int aWidth, int aHeight,
                bool aDoFill, Brush aBrush, Pen aPen)
                : base(aX, aY) {
            Width = aWidth;
            Height = aHeight;
            Fill = aDoFill;
            ItemBrush = aBrush;
            ItemPen = aPen;
        }
        /// <summary>
        /// Takes position and size from aRect, so it gives the same result as the other overload
        /// called with aRect's four fields.
        /// </summary>
        public RectangleDrawer(Rectangle aRect, bool aDoFill, Brush aBrush, Pen aPen)
                : base(aRect.X, aRect.Y) {
            Width = aRect.Width;
            Height = aRect.Height;
            Fill = aDoFill;
            ItemBrush = aBrush;
            ItemPen = aPen;
        }
        /// <summary>
        /// A fill needs ItemBrush and an outline needs ItemPen, and a width or height below 1 draws
        /// nothing; in these cases the method returns false.
        /// </summary>
        public override bool Draw(Graphics g) {
            // Only the resource for the chosen mode is checked: Fill true with ItemBrush null
            // returns false even if ItemPen is set.
            if ((Fill ? ItemBrush == null : ItemPen == null) || Width < 1 || Height < 1) {
                return false;
            }
            if (Fill) {
                // The rectangle is rebuilt from the current X, Y, Width and Height on each call,
                // so property changes show on the next draw.
                g.FillRectangle(ItemBrush, new Rectangle(X, Y, Width, Height));
            } else {
                g.DrawRectangle(ItemPen, new Rectangle(X, Y, Width, Height));
            }
            return true;
        }
    }
}

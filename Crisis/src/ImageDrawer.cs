/*
 * Draws a bitmap at its own size, with its top-left corner at the X and Y position kept by the
 * base class.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Crisis {
    public class ImageDrawer : Drawer {
        public string Name { get; set; }
        public Bitmap Bm { get; set; }

        public ImageDrawer() : base() {
            Bm = null;
            Name = "";
        }
        public ImageDrawer(int aX, int aY, string aName, Bitmap aBm) : base(aX, aY) {
            Name = aName;
            Bm = aBm;
        }
        public override bool Draw(Graphics g) {
            // With no bitmap, as after the parameterless constructor, nothing is drawn and false
            // is returned.
            if (Bm == null) {
                return false;
            }
            g.DrawImage(Bm, X, Y);
            return true;
        }
        public override string ToString() {
            return "ImageD: Name='" + Name + "', X=" + X + ", Y=" + Y
                + " [" + Bm.PhysicalDimension.ToString() + "]";
        }
    }
}

using System.Drawing;

namespace Crisis {
    /// <summary>
    /// Base of every item drawn on MapDrawControl: a position, and Draw, which returns false when
    /// there is nothing to draw.
    /// </summary>
    public abstract class Drawer {
        public int X { get; set; }
        public int Y { get; set; }

        public Drawer() {
        }
        public Drawer(int aX, int aY) {
            X = aX;
            Y = aY;
        }
        public abstract bool Draw(Graphics g);
    }
}

/*
 * A fixed-size list row that carries a numeric Id and shows its selected state by switching
 * between two background colors. The highlight color is derived from the background present right
 * after InitializeComponent, so both constructors capture that background before deriving it.
 * Clicking the row raises OnSelectionChange. Caller_Click and Caller_DeleteClick let other code
 * raise the selection and deletion events on the row's behalf. The owning list subscribes to both
 * events when the row is added.
 */
using NLog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BugComp
{
    public class CustomListBoxItem : UserControl
    {
        #region Constructors
        /// <summary>
        /// Parameterless form, usable by the designer; it gives the row Id 1 and logs its initial
        /// width.
        /// </summary>
        public CustomListBoxItem() : base()
        {
            InitializeComponent();
            this.mUnselectedBackground = this.BackColor;
            this.mSelectedBackground = this.CreateSelectColor();
            this.Set(1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Selected = false;
            logger.Info($"CustomListBoxItem:2: Width={this.Width}");
        }
        public CustomListBoxItem(long aId) : base()
        {
            InitializeComponent();
            this.mUnselectedBackground = this.BackColor;
            this.mSelectedBackground = this.CreateSelectColor();
            this.Set(aId);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Selected = false;
        }
        #endregion

        #region Events
        public delegate void SelectionEventHandler(object sender, EventArgs e);
        public event SelectionEventHandler OnSelectionChange;

        public delegate void DeletionEventHandler(object sender, CustomListItemEventArgs e);
        public event DeletionEventHandler OnDeletion;

        /// <summary>
        /// Background used when unselected; captured once in the constructor and restored by
        /// SetSelected(false).
        /// </summary>
        protected Color mUnselectedBackground;
        protected Color mSelectedBackground;
        #endregion

        #region Structure
        /// <summary>
        /// Reads mUnselectedBackground, so it must run after that field is set. A near-white color,
        /// with every channel above 245, is darkened by 16, so 250,250,250 becomes 234,234,234. Any
        /// other color is lightened by 16 per channel, capped at 255, so 100,240,250 becomes
        /// 116,255,255. Alpha is kept.
        /// </summary>
        protected Color CreateSelectColor()
        {
            int r,g,b;
            byte a;

            r = this.mUnselectedBackground.R;
            g = this.mUnselectedBackground.G;
            b = this.mUnselectedBackground.B;
            a = this.mUnselectedBackground.A;

            if (r > 245 && g > 245 && b > 245)
            {
                r -= 16;
                g -= 16;
                b -= 16;
            }
            else
            {
                r = Math.Min(255, r + 16);
                g = Math.Min(255, g + 16);
                b = Math.Min(255, b + 16);
            }

            return Color.FromArgb(a, r, g, b);
        }

        public bool Selected { get;set; }

        public long Id { get;set; }
        #endregion

        #region Implementation
        public void Set(long aId)
        {
            this.Id = aId;
        }

        public override string ToString()
        {
            return $"Id #{Id}";
        }

        /// <summary>
        /// Only changes the color and the flag; it neither notifies the list nor unhighlights other
        /// rows.
        /// </summary>
        public void SetSelected(bool aSet)
        {
            if (!aSet)
            {
                this.BackColor = this.mUnselectedBackground;
                this.Selected = false;
            }
            else
            {
                this.BackColor = this.mSelectedBackground;
                this.Selected = true;
            }
        }
        #endregion

        #region Event Distribution
        private void CustomListBoxItem_Click(object sender, EventArgs e)
        {
            OnSelectionChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Forwards sender unchanged, and the list's handler casts it to CustomListBoxItem, so
        /// callers pass the row itself.
        /// </summary>
        public void Caller_Click(object sender)
        {
            OnSelectionChange(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Passes the args through as given; the list takes Lci as the row to delete and records it
        /// as the selection.
        /// </summary>
        public void Caller_DeleteClick(object sender, CustomListItemEventArgs aLie)
        {
            OnDeletion(sender, aLie);
        }

        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CustomListBoxItem
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "CustomListBoxItem";
            this.Size = new System.Drawing.Size(426, 55);
            this.Click += CustomListBoxItem_Click;
            this.ResumeLayout(false);
        }

        #endregion

        #region Component Designer variables
        private IContainer components;
        #endregion

        public Logger logger = LogManager.GetCurrentClassLogger();
    }
}

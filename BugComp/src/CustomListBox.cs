/*
 * Hosts a vertical, scrolling list of CustomListBoxItem controls inside a single top-down
 * FlowLayoutPanel and tracks one selected item. Items are added through Add, which subscribes the
 * list to each item's click and delete events. Clicks flow back into SelectionChange, which moves
 * the highlight and raises OnListSelectionChange, while delete requests are passed on as
 * OnListItemDelete. mLastSelected is the shared selection state read by GetSelectedItem and reset
 * when its item is removed or the list is cleared. After adds and removes, SetupAnchors and the
 * panel's Layout handler size the first item, which sets the width the other items stretch to.
 */
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BugComp
{
    public class CustomListBox : UserControl
    {
        /// <summary>
        /// Indexes the panel's child controls in display order; an out-of-range index returns null
        /// rather than throwing.
        /// </summary>
        public Control this[int index]
        {
            get
            {
                if (index < 0 || index >= this.flowLayoutPanel1.Controls.Count)
                {
                    return null;
                }
                return this.flowLayoutPanel1.Controls[index];
            }
        }

        public Logger logger = LogManager.GetCurrentClassLogger();

        public CustomListBox() : base()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so it overrides the designer's Font scaling mode and
            // leaves item sizes unscaled.
            this.AutoScaleMode = AutoScaleMode.None;
        }

        #region Events
        public delegate void ListSelectionEventHandler(object sender, CustomListItemEventArgs e);
        public event ListSelectionEventHandler OnListSelectionChange;
        public delegate void ListItemDeleteEventHandler(object sender, CustomListItemEventArgs e);
        public event ListItemDeleteEventHandler OnListItemDelete;
        #endregion

        #region Event handlers
        /// <summary>
        /// Handler attached to every item's OnSelectionChange; sender is cast to CustomListBoxItem,
        /// so it must be the item itself. Unhighlights the previous selection, highlights the new
        /// one, then notifies listeners with the new item in Lci.
        /// </summary>
        private void SelectionChange(object sender, EventArgs e)
        {
            if (mLastSelected != null)
            {
                mLastSelected.SetSelected(false);
            }
            mLastSelected = (CustomListBoxItem)sender;
            mLastSelected.SetSelected(true);
            OnListSelectionChange?.Invoke(this, new CustomListItemEventArgs { Lci = mLastSelected });
        }

        /// <summary>
        /// Only records the item as the selection and forwards the request; the item stays in the
        /// panel until the public DeleteItem or Remove is called.
        /// </summary>
        private void DeleteItem(object sender, CustomListItemEventArgs e)
        {
            this.mLastSelected = e.Lci;
            OnListItemDelete?.Invoke(this, e);
        }
        #endregion

        /// <summary>
        /// The single current selection, or null; shared by the event handlers and the list
        /// operations.
        /// </summary>
        private CustomListBoxItem mLastSelected;

        #region List operations
        public CustomListBoxItem GetSelectedItem()
        {
            return this.mLastSelected;
        }
        /// <summary>
        /// Highlights every item but clears the tracked selection, so GetSelectedItem returns null
        /// afterwards.
        /// </summary>
        public void SetAllSelected()
        {
            this.mLastSelected = null;
            foreach (CustomListBoxItem clbi in this.flowLayoutPanel1.Controls)
            {
                clbi.SetSelected(true);
            }
        }
        /// <summary>
        /// A negative id clears the tracked selection without changing any highlight and still
        /// returns true. Otherwise the first item with a matching Id becomes the selection; false
        /// means no item matched and the selection is left as it was.
        /// </summary>
        public bool SetSelectedItem(long aId)
        {
            if (aId < 0)
            {
                this.mLastSelected = null;
                return true;
            }
            foreach(CustomListBoxItem clbi in this.flowLayoutPanel1.Controls)
            {
                if (clbi.Id == aId)
                {
                    this.mLastSelected = clbi;
                    this.SetLastToActive();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lets callers foreach over the list; each element is one of the panel's child controls,
        /// in display order.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (Object clbi in this.flowLayoutPanel1.Controls)
            {
                yield return clbi;
            }
        }
        /// <summary>
        /// Highlights only mLastSelected, unhighlights every other item and scrolls the selection
        /// into view; controls that are not items are skipped.
        /// </summary>
        private void SetLastToActive()
        {
            for (int i = 0; i < this.flowLayoutPanel1.Controls.Count; ++i)
            {
                var clbi = this.flowLayoutPanel1.Controls[i] as CustomListBoxItem;
                if (clbi != null)
                {
                    if (clbi == this.mLastSelected)
                    {
                        clbi.SetSelected(true);
                        this.flowLayoutPanel1.ScrollControlIntoView(clbi);
                    }
                    else
                    {
                        clbi.SetSelected(false);
                    }
                }
            }
        }

        /// <summary>
        /// Both Add overloads wire the list's handlers before adding, then re-run SetupAnchors so a
        /// new first item gets the panel width.
        /// </summary>
        public void Add(int aId)
        {
            CustomListBoxItem clc = new CustomListBoxItem(aId);
            clc.OnSelectionChange += SelectionChange;
            clc.OnDeletion += this.DeleteItem;
            this.flowLayoutPanel1.Controls.Add(clc);
            this.SetupAnchors();
        }
        public void Add(CustomListBoxItem c)
        {
            c.OnSelectionChange += SelectionChange;
            c.OnDeletion += this.DeleteItem;
            this.flowLayoutPanel1.Controls.Add(c);
            this.SetupAnchors();
        }
        public void LogListWidths(string aHdr)
        {
            var flp = this.flowLayoutPanel1;
            logger.Info($"{aHdr}: LogListWidths:1: clb.Width={Width}, flp.Width={flp.Width}, Count={flp.Controls.Count}");
            for (int i = 0; i < flp.Controls.Count; ++i)
            {
                Control c = flp.Controls[i];
                logger.Info($"clb.LogListWidths:1: i={i}]: item Width={c.Width}");
            }
            logger.Info($"");
        }
        /// <summary>
        /// Looks the control up by its Name; clears the selection if it is the removed item, then
        /// removes and disposes it.
        /// </summary>
        public void Remove(string name)
        {
            Control c;
            c = this.flowLayoutPanel1.Controls[name];
            if (c == this.mLastSelected)
            {
                this.mLastSelected = null;
            }
            this.flowLayoutPanel1.Controls.Remove(c);
            c?.Dispose();

            this.SetupAnchors();
        }
        /// <summary>
        /// Captures the count first and always removes index 0, because each removal shifts the
        /// remaining controls down one place.
        /// </summary>
        public void Clear()
        {
            var cnt = this.flowLayoutPanel1.Controls.Count;
            for (int i = 0; i < cnt; ++i)
            {
                Control c;
                c = this.flowLayoutPanel1.Controls[0];
                this.flowLayoutPanel1.Controls.Remove(c);
                c.Dispose();
            }

            this.mLastSelected = null;
        }

        public Int32 Count()
        {
            return this.flowLayoutPanel1.Controls.Count;
        }

        /// <summary>
        /// In a top-down FlowLayoutPanel, Left|Right-anchored controls stretch to the widest
        /// control in the column, so the first item gets an explicit width and the later items
        /// follow it. For example, a 498-wide panel with a 17-wide vertical scrollbar gives the
        /// first item 481.
        /// </summary>
        private void SetupAnchors()
        {
            if (this.flowLayoutPanel1.Controls.Count > 0)
            {
                for (int i = 0; i < this.flowLayoutPanel1.Controls.Count; ++i)
                {
                    var c = this.flowLayoutPanel1.Controls[i];
                    if (i == 0)
                    {
                        c.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        c.Width = this.flowLayoutPanel1.Width - SystemInformation.VerticalScrollBarWidth;
                    }
                    else
                    {
                        c.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                    }
                }
            }
        }

        /// <summary>
        /// Removes and disposes the given item and always clears the selection, even when a
        /// different item was selected.
        /// </summary>
        public void DeleteItem(CustomListBoxItem lci)
        {
            this.mLastSelected = null;
            this.flowLayoutPanel1.Controls.Remove(lci);
            lci.Dispose();
            this.SetupAnchors();
        }

        /// <summary>
        /// Re-applies the first item's width whenever the panel lays out, for example after a
        /// resize, so the column width tracks the panel.
        /// </summary>
        private void flpListBox_Layout(object sender, LayoutEventArgs e)
        {
            if (this.flowLayoutPanel1.Controls.Count > 0)
            {
                this.flowLayoutPanel1.Controls[0].Width =  this.flowLayoutPanel1.Size.Width - SystemInformation.VerticalScrollBarWidth;
            }
        }

        /// <summary>
        /// Linear search by Id that skips non-item controls; returns the first match or null.
        /// </summary>
        public CustomListBoxItem GetItem(long aId)
        {
            foreach (Control c in this.flowLayoutPanel1.Controls)
            {
                var clbi = c as  CustomListBoxItem;
                if (clbi != null)
                {
                    if (clbi.Id == aId)
                    {
                        return clbi;
                    }
                }
            }

            return null;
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
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.AntiqueWhite;
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(498, 298);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            this.flowLayoutPanel1.Layout += new LayoutEventHandler(this.flpListBox_Layout);
            // 
            // CustomListBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "CustomListBox";
            this.Size = new System.Drawing.Size(498, 298);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Component Designer variables
        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        #endregion

    }

    /// <summary>
    /// Payload for the selection and delete events; Lci carries the item concerned.
    /// </summary>
    public class CustomListItemEventArgs : EventArgs
    {
        public CustomListBoxItem Lci { get; set; }
        public CustomListItemEventArgs() : base()
        {

        }
    }
}

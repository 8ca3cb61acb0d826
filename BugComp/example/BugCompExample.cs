/*
 * Builds a demo window with a custom list of four rows, each showing a label and a Delete button.
 * A label click reports its row to the list for selection. A Delete click raises the list's delete
 * event, and the form's handler on that event is what removes the row. Selection changes are only
 * logged.
 */
using BugComp;
using NLog;
using System;
using System.Windows.Forms;

namespace BugCompExample
{
    /// <summary>
    /// A row with a label showing its id and a button that asks the list to delete it.
    /// </summary>
    public class DeletableItem : CustomListBoxItem
    {
        public DeletableItem(long aId) : base(aId)
        {
            var lbl = new Label { Text = $"Item {aId}", Left = 10, Top = 18 };
            var btn = new Button { Text = "Delete", Left = 330, Top = 15 };
            // The lambda captures this row, so the list is told which row was clicked rather than
            // which child control.
            lbl.Click += (s, e) => Caller_Click(this);
            btn.Click += (s, e) => Caller_DeleteClick(this, new CustomListItemEventArgs { Lci = this });
            this.Controls.Add(lbl);
            this.Controls.Add(btn);
        }
    }

    public class ExampleForm : Form
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private CustomListBox mList = new CustomListBox { Dock = DockStyle.Fill };

        public ExampleForm()
        {
            this.Text = "BugComp example";
            this.ClientSize = new System.Drawing.Size(520, 360);
            this.Controls.Add(mList);
            mList.OnListSelectionChange += (s, e) => logger.Info($"Selected {e.Lci}");
            mList.OnListItemDelete += (s, e) => mList.DeleteItem(e.Lci);
            for (int i = 1; i <= 4; ++i)
            {
                mList.Add(new DeletableItem(i));
            }
            // This selects by id, so it picks the second row, the one labelled Item 2.
            mList.SetSelectedItem(2);
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ExampleForm());
        }
    }
}

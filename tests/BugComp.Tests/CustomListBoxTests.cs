/*
 * Tests a custom list control through its public calls while it is docked in a shown form. The
 * tests cover adding rows by id or as row objects, lookup by index and id, single and full
 * selection, deleting through the host's event, removal by name, clearing and resizing. xUnit
 * makes a new instance for every test, so each test starts from the same three rows with ids 1, 2
 * and 40.
 */
using BugComp;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BugComp.Tests
{
    public class CustomListBoxTests : IDisposable
    {
        private Form mForm = new Form { Width = 520, Height = 360 };
        private CustomListBox mList = new CustomListBox { Dock = DockStyle.Fill };

        public CustomListBoxTests()
        {
            mForm.Controls.Add(mList);
            mForm.Show();
            mList.Add(1);
            mList.Add(2);
            // Mixes both ways of adding: the two ids above and a row object built outside the
            // list.
            mList.Add(new CustomListBoxItem(40));
        }

        public void Dispose()
        {
            mForm.Dispose();
        }

        private CustomListBoxItem Row(int aIndex) => (CustomListBoxItem)mList[aIndex];

        /// <summary>
        /// With aSelectedOnly false every id is taken; with true only the rows whose Selected is
        /// set, in display order.
        /// </summary>
        private List<long> Ids(bool aSelectedOnly = false)
        {
            var ids = new List<long>();
            foreach (CustomListBoxItem clbi in mList)
            {
                if (clbi.Selected || !aSelectedOnly) ids.Add(clbi.Id);
            }
            return ids;
        }

        /// <summary>
        /// OnClick is protected, so it is called through reflection to raise Click as a mouse click
        /// would, without real input.
        /// </summary>
        private static void Click(Control aControl)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(aControl, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void AddAppendsRowsInDisplayOrder()
        {
            Assert.Equal(3, mList.Count());
            Assert.Equal(new long[] { 1, 2, 40 }, Ids());
            Assert.Equal(40, Row(2).Id);
            // Out-of-range indexes on either side give null instead of throwing.
            Assert.Null(mList[3]);
            Assert.Null(mList[-1]);
        }

        [Fact]
        public void GetItemFindsRowById()
        {
            Assert.Same(Row(2), mList.GetItem(40));
            Assert.Null(mList.GetItem(7));
        }

        [Fact]
        public void ClickSelectsOnlyTheClickedRow()
        {
            var seen = new List<CustomListBoxItem>();
            mList.OnListSelectionChange += (s, e) => { Assert.Same(mList, s); seen.Add(e.Lci); };
            Click(Row(0));
            Click(Row(2));
            // The event fires once per click with the list as sender, and the first row is no
            // longer selected after the second click.
            Assert.Equal(new[] { Row(0), Row(2) }, seen);
            Assert.Equal(new long[] { 40 }, Ids(true));
            Assert.Same(Row(2), mList.GetSelectedItem());
        }

        [Fact]
        public void SetSelectedItemSelectsKnownIdsOnly()
        {
            Assert.True(mList.SetSelectedItem(2));
            Assert.Equal(new long[] { 2 }, Ids(true));
            Assert.Same(Row(1), mList.GetSelectedItem());
            Assert.False(mList.SetSelectedItem(7));
            Assert.Same(Row(1), mList.GetSelectedItem());
            // An id of -1 is accepted and clears the selection. An unknown id such as 7 returns
            // false and changes nothing.
            Assert.True(mList.SetSelectedItem(-1));
            Assert.Null(mList.GetSelectedItem());
        }

        [Fact]
        public void SetAllSelectedSelectsEveryRow()
        {
            mList.SetSelectedItem(2);
            mList.SetAllSelected();
            Assert.Equal(new long[] { 1, 2, 40 }, Ids(true));
            // With more than one row selected there is no single selected item.
            Assert.Null(mList.GetSelectedItem());
        }

        [Fact]
        public void DeleteClickIsHandedToHostWhichDeletes()
        {
            var row = Row(1);
            mList.OnListItemDelete += (s, e) =>
            {
                // The row is already selected when the host hears of the delete.
                Assert.Same(row, mList.GetSelectedItem());
                mList.DeleteItem(e.Lci);
            };
            row.Caller_DeleteClick(row, new CustomListItemEventArgs { Lci = row });
            Assert.Equal(new long[] { 1, 40 }, Ids());
            // DeleteItem removes the row, disposes it and drops the selection.
            Assert.True(row.IsDisposed);
            Assert.Null(mList.GetSelectedItem());
        }

        [Fact]
        public void RemoveDisposesRowByName()
        {
            var row = Row(0);
            row.Name = "first";
            mList.Remove("first");
            Assert.Equal(2, mList.Count());
            Assert.True(row.IsDisposed);
        }

        [Fact]
        public void ClearDisposesAllRows()
        {
            var row = Row(0);
            mList.SetSelectedItem(1);
            mList.Clear();
            Assert.Equal(0, mList.Count());
            Assert.True(row.IsDisposed);
            Assert.Null(mList.GetSelectedItem());
        }

        [Fact]
        public void RowsFollowResize()
        {
            int width = Row(0).Width;
            mForm.Width += 200;
            // The first and last rows both widen by the same 200 as the form.
            Assert.Equal(width + 200, Row(0).Width);
            Assert.Equal(width + 200, Row(2).Width);
        }
    }
}

/*
 * Adds two pages to a ListImageView, changes the selection through its private list box and
 * deletes with the Delete key, logging each SelectedItemChanging as old name, then new name, with
 * "-" for none.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace MinoTia.Imaging.Tests
{
    public class ListImageViewTests
    {
        [Fact]
        public void SelectAndDelete_RaiseSelectedItemChangingAndRemovePages()
        {
            using (ListImageView view = new ListImageView())
            {
                Image first = Ui.Page(4, 3, Color.Red), second = Ui.Page(5, 2, Color.Blue);
                view.Add(first);
                view.Add(second);
                List<string> seen = new List<string>();
                view.SelectedItemChanging += delegate(object sender, SelectedItemChangingEventArgs e)
                {
                    seen.Add((e.OldImage == null ? "-" : e.OldImage.Name) + ">" + (e.NewImage == null ? "-" : e.NewImage.Name));
                };
                ListBox box = Ui.Field<ListBox>(view, "_lstBox");

                box.SelectedIndex = 1;
                Assert.Same(second, view.SelectedItem.Image);
                box.SelectedIndex = 0;
                Message msg = new Message();
                // ProcessCmdKey is called directly with an empty Message, as a key press would
                // reach it; each call deletes the selected page.
                Ui.Call(view, "ProcessCmdKey", msg, Keys.Delete);
                Ui.Call(view, "ProcessCmdKey", msg, Keys.Delete);

                // The log names the pages "0" and "1" in the order added; after a delete the old
                // side is empty, and the remaining page, or none, becomes the new one.
                Assert.Equal(new[] { "->1", "1>0", "->1", "->-" }, seen);
                Assert.Empty(view.Images);
            }
        }
    }
}

/*
 * Checks that ResizeDialog keeps the aspect ratio of the size it was built with, both through its
 * properties and through its bound up-downs.
 */
using System.ComponentModel;
using Janus.Windows.GridEX.EditControls;
using Xunit;

namespace MinoTia.Imaging.Tests
{
    public class ResizeDialogTests
    {
        [Fact]
        public void MaintainRatio_ComputesTheOtherSide()
        {
            using (ResizeDialog dlg = new ResizeDialog(800, 600))
            {
                dlg.RWidth = 400;
                // 400 × 600 / 800 = 300, and below 150 × 800 / 600 = 200.
                Assert.Equal(300, dlg.RHeight);
                dlg.RHeight = 150;
                Assert.Equal(200, dlg.RWidth);
            }
        }

        [Fact]
        public void UpDowns_AreBoundBothWays()
        {
            using (ResizeDialog dlg = new ResizeDialog(800, 600))
            {
                // Showing the dialog gives the up-downs a binding context, so their bindings read
                // and write the properties.
                dlg.Show();
                IntegerUpDown width = Ui.Field<IntegerUpDown>(dlg, "_nWidth");
                IntegerUpDown height = Ui.Field<IntegerUpDown>(dlg, "_nHeight");
                Assert.Equal(600, height.Value);

                width.Value = 400;
                // Validating is raised by hand, as leaving the field would, to commit the new
                // width through the binding; the height up-down then shows the recomputed 300.
                Ui.Call(width, "OnValidating", new CancelEventArgs());

                Assert.Equal(400, dlg.RWidth);
                Assert.Equal(300, dlg.RHeight);
                Assert.Equal(300, height.Value);
            }
        }
    }
}

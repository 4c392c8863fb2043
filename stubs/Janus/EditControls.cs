// Stand-in for Janus.Windows.EditControls and Janus.Windows.GridEX.EditControls (Janus control
// suite): plain Windows Forms controls with the members ResizeDialog uses.
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    public class UIGroupBox : GroupBox
    {
    }
}

namespace Janus.Windows.GridEX
{
    public enum ImageVerticalAlignment
    {
        Middle
    }
}

namespace Janus.Windows.GridEX.EditControls
{
    /// <summary>
    /// An up-down for whole numbers; Value, Minimum, Maximum, Increment and ValueChanged come from
    /// NumericUpDown, so a binding of Value reads and writes it both ways.
    /// </summary>
    public class IntegerUpDown : NumericUpDown
    {
        public ImageVerticalAlignment ImageVerticalAlignment { get; set; }
    }
}

/*
 * Hosts an ImageEditor in a shown 400×300 form and drives it through its toolbar buttons and the
 * mouse handlers of its private drawing surface. xUnit builds a new instance per test, so each
 * test gets a fresh form and editor, and Dispose closes the form. _changes counts ImageChanged
 * events so tests can check how many edits the editor reports.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace MinoTia.Imaging.Tests
{
    public class ImageEditorTests : IDisposable
    {
        private readonly Form _form = new Form();
        private readonly ImageEditor _editor = new ImageEditor();
        private readonly Control _surface;
        private int _changes = 0;

        public ImageEditorTests()
        {
            _form.ClientSize = new Size(400, 300);
            _editor.Dock = DockStyle.Fill;
            _form.Controls.Add(_editor);
            // Showing the form creates handles and lays out the docked editor, giving the surface
            // a real client size for the zoom and pan checks.
            _form.Show();
            // The same control is cast to IGraphicSurface later to read Zoom, Shapes and
            // AutoScrollPosition.
            _surface = Ui.Field<Control>(_editor, "_surface");
            _editor.ImageChanged += delegate { _changes++; };
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        private void Click(string text)
        {
            Ui.Item(Ui.Field<ToolStrip>(_editor, "_toolBar").Items, text).PerformClick();
        }

        private void Drag(int x0, int y0, int x1, int y1)
        {
            // The drag passes a midpoint before its end, so move handlers see a change; a
            // zero-length drag acts as a plain click.
            Ui.Mouse(_surface, "OnMouseDown", x0, y0);
            Ui.Mouse(_surface, "OnMouseMove", (x0 + x1) / 2, (y0 + y1) / 2);
            Ui.Mouse(_surface, "OnMouseMove", x1, y1);
            Ui.Mouse(_surface, "OnMouseUp", x1, y1);
        }

        [Fact]
        public void FilterAndUndo_RaiseImageChangedWithTheNewPage()
        {
            Bitmap page = Ui.Page(8, 6, Color.FromArgb(10, 100, 250));
            _editor.Image = page;
            ToolStripItem undo = Ui.Item(Ui.Field<ToolStrip>(_editor, "_toolBar").Items, "Undo");

            // Negative on (10, 100, 250) gives (245, 155, 5), checked at the last pixel (7, 5).
            Click("Negative");
            Assert.Equal(1, _changes);
            Assert.Equal(Color.FromArgb(245, 155, 5).ToArgb(), ((Bitmap)_editor.Image).GetPixel(7, 5).ToArgb());
            Assert.True(undo.Enabled);

            Click("Undo");
            Assert.Equal(2, _changes);
            // Undo hands back the very bitmap that was set, not a copy.
            Assert.Same(page, _editor.Image);
            Assert.False(undo.Enabled);

            Click("Grayscale");
            // Assigning Image after an edit clears the undo history, so Undo is disabled again.
            _editor.Image = page;
            Assert.False(undo.Enabled);
        }

        [Fact]
        public void Resize_ScalesThePageToTheDialogsSize()
        {
            _editor.Image = Ui.Page(80, 60, Color.White);
            // Declared before it is assigned so the delegate can refer to itself and unsubscribe.
            EventHandler answer = null;
            // Application.Idle runs in whichever message loop shows the dialog, so this handler
            // can answer it while Click has not yet returned; it unsubscribes first so it acts
            // only once.
            answer = delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    ResizeDialog dlg = open as ResizeDialog;
                    if (dlg != null)
                    {
                        Application.Idle -= answer;
                        // With the ratio kept, a width of 40 on an 80×60 page gives a height of
                        // 30.
                        dlg.RWidth = 40;
                        Ui.Field<Button>(dlg, "_cmdOK").PerformClick();
                        return;
                    }
                }
            };
            Application.Idle += answer;

            Click("Resize");

            Assert.Equal(new Size(40, 30), _editor.Image.Size);
            Assert.Equal(1, _changes);
        }

        [Fact]
        public void ZoomTools_StepOnClickFitADraggedRectangleAndIgnoreAPressOutsideThePage()
        {
            IGraphicSurface surface = (IGraphicSurface)_surface;
            _editor.Image = Ui.Page(100, 80, Color.White);

            Click("Zoom In");
            Assert.NotEqual(Cursors.Default, _surface.Cursor);
            Drag(10, 10, 10, 10);
            // A click with Zoom In steps the zoom to 1.2 and a click with Zoom Out steps it back
            // to 1.0; the third argument compares to three decimals.
            Assert.Equal(1.2f, surface.Zoom, 3);

            Click("Zoom Out");
            Drag(10, 10, 10, 10);
            Assert.Equal(1.0f, surface.Zoom, 3);

            Click("Zoom In");
            Drag(0, 0, 50, 20);
            // The dragged rectangle is 50 pixels wide and is scaled to fill the surface width, so
            // a surface 400 wide would give a zoom of 8.
            Assert.Equal(_surface.ClientSize.Width / 50f, surface.Zoom, 3);

            // A press beside the page starts no drag, so its release zooms nothing.
            surface.Zoom = 0.5f;
            // At zoom 0.5 the 100×80 page covers 50×40 pixels, so (300, 200) lies outside it.
            Drag(300, 200, 300, 200);
            Assert.Equal(0.5f, surface.Zoom, 3);
        }

        [Fact]
        public void Draw_DragAddsAShapeThatANewPageClears()
        {
            _editor.Image = Ui.Page(100, 80, Color.White);

            Click("Draw");
            Drag(5, 5, 40, 30);

            ShapeCollection shapes = ((IGraphicSurface)_surface).Shapes;
            Assert.Single(shapes);
            bool changed = false;
            shapes.ShapeCollectionChanged += delegate { changed = true; };
            // Removing a shape raises ShapeCollectionChanged.
            shapes.Remove(shapes[0]);
            Assert.True(changed);

            Drag(5, 5, 40, 30);
            Assert.Single(shapes);
            _editor.Image = Ui.Page(100, 80, Color.White);
            // Setting a new page empties this same collection object.
            Assert.Empty(shapes);
        }

        [Fact]
        public void Pan_DragScrollsTheLargePage()
        {
            _editor.Image = Ui.Page(1000, 800, Color.White);

            Click("Pan");
            Drag(100, 100, 60, 70);

            // The drag moved 40 left and 30 up; AutoScrollPosition reports the scroll offset
            // negated, so the view scrolled 40 right and 30 down.
            Assert.Equal(new Point(-40, -30), ((IGraphicSurface)_surface).AutoScrollPosition);
        }
    }
}

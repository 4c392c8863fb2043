/*
 * Stacks a flow-layout toolbar over an ImageSurface. Tool buttons swap the surface's active tool,
 * ending the previous one first. Edit buttons wrap a Bitmap conversion in an EditCommand and run
 * it through the CommandProcessor, which keeps the undo history. Executing or undoing an edit
 * repaints and raises ImageChanged, and the processor's HasItemsChanged keeps the Undo button
 * enabled only while there is something to undo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MinoTia.Imaging
{
	/// <summary>
	/// Shows one page and edits it: tools on the surface, filters and resize as undoable commands.
	/// </summary>
	public class ImageEditor : UserControl
	{
		private readonly ToolStrip _toolBar = new ToolStrip();
		private readonly ImageSurface _surface = new ImageSurface();
		private readonly CommandProcessor _cp = new CommandProcessor();
		private readonly ToolStripButton _cmdUndo;
		private IGraphicTool _tool = null;

		/// <summary>
		/// Raised after each executed or undone edit, with Image holding the new page.
		/// </summary>
		public event EventHandler ImageChanged;

		public ImageEditor()
		{
			_surface.Dock = DockStyle.Fill;
			_toolBar.Dock = DockStyle.Top;
			_toolBar.LayoutStyle = ToolStripLayoutStyle.Flow;
			// Controls added later dock first, so the toolbar takes the top strip and the surface
			// fills what is left.
			this.Controls.Add(_surface);
			this.Controls.Add(_toolBar);

			AddTool("Pan", new PanTool(_surface));
			AddTool("Zoom In", new ZoomInTool(_surface));
			AddTool("Zoom Out", new ZoomOutTool(_surface));
			AddTool("Draw", new PolygonTool(_surface));
			_toolBar.Items.Add(new ToolStripSeparator());
			// Whatever Grayscale leaves in bm through the ref argument is the page handed back;
			// Negative and Monochrome hand back their return value.
			AddEdit("Grayscale", delegate(Bitmap bm) { BitmapFilters.Grayscale(ref bm); return bm; });
			AddEdit("Negative", delegate(Bitmap bm) { return BitmapFilters.Negative(ref bm); });
			AddEdit("Monochrome", delegate(Bitmap bm) { return BitmapFilters.Monochrome(ref bm); });
			_toolBar.Items.Add("Resize", null, new EventHandler(_cmdResize_Click));
			_cmdUndo = new ToolStripButton("Undo", null, new EventHandler(_cmdUndo_Click));
			_cmdUndo.Enabled = false;
			_toolBar.Items.Add(_cmdUndo);

			_cp.HasItemsChanged += new EventHandler(_cp_HasItemsChanged);
			_cp.CommandExecuted += new EventHandler(_cp_CommandExecuted);
		}

		/// <summary>
		/// The page shown; null clears the view. A new page starts without shapes and with a new
		/// undo history.
		/// </summary>
		public Image Image
		{
			get { return _surface.Image; }
			set
			{
				_surface.Image = value;
				_surface.Shapes.Clear();
				_cp.Reset();
			}
		}

		private void AddTool(string text, IGraphicTool tool)
		{
			ToolStripButton button = new ToolStripButton(text);
			// The handler captures this tool and button; clicking the active tool's button again
			// ends and restarts it.
			button.Click += delegate
			{
				if (_tool != null)
					_tool.EndTool();
				_tool = tool;
				_surface.Tool = tool;
				tool.StartTool();
				// Every ToolStripButton, including the edit and Undo buttons, is unchecked except
				// the one clicked.
				foreach (ToolStripItem item in _toolBar.Items)
				{
					if (item is ToolStripButton)
						((ToolStripButton)item).Checked = item == button;
				}
				_surface.Invalidate();
			};
			_toolBar.Items.Add(button);
		}

		private void AddEdit(string text, Converter<Bitmap, Bitmap> edit)
		{
			_toolBar.Items.Add(text, null, delegate { RunEdit(edit); });
		}

		private void RunEdit(Converter<Bitmap, Bitmap> edit)
		{
			// Without a page an edit does nothing and adds nothing to the undo history.
			if (_surface.Image != null)
				_cp.Execute(new EditCommand(_surface, edit));
		}

		private void _cmdResize_Click(object sender, EventArgs e)
		{
			Image image = _surface.Image;
			if (image == null)
				return;
			// The dialog starts from the page's current width and height.
			using (ResizeDialog dlg = new ResizeDialog(image.Width, image.Height))
			{
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					Size size = new Size(dlg.RWidth, dlg.RHeight);
					// new Bitmap(bm, size) scales the copy to the chosen size; size is captured by
					// the delegate, so redoing the command would reuse it.
					RunEdit(delegate(Bitmap bm) { return new Bitmap(bm, size); });
				}
			}
		}

		private void _cmdUndo_Click(object sender, EventArgs e)
		{
			// Undo raises ImageChanged here itself; the Undo button is disabled while the history
			// is empty.
			_cp.Undo();
			OnImageChanged();
		}

		private void _cp_HasItemsChanged(object sender, EventArgs e)
		{
			_cmdUndo.Enabled = _cp.HasItems;
		}

		private void _cp_CommandExecuted(object sender, EventArgs e)
		{
			OnImageChanged();
		}

		private void OnImageChanged()
		{
			_surface.Invalidate();
			if (ImageChanged != null)
				ImageChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Makes the new page from a copy of the shown one and keeps the old page for Undo.
		/// </summary>
		private class EditCommand : IGraphicCommand
		{
			private readonly ImageSurface _surface;
			private readonly Converter<Bitmap, Bitmap> _edit;
			/// <summary>
			/// Null until Execute runs; Undo restores this reference.
			/// </summary>
			private Image _old = null;

			public EditCommand(ImageSurface surface, Converter<Bitmap, Bitmap> edit)
			{
				_surface = surface;
				_edit = edit;
			}

			public void Execute()
			{
				// The page is set on the surface directly, not through ImageEditor.Image, so
				// shapes and undo history survive the edit.
				_old = _surface.Image;
				// The edit gets a pixel copy, so filters that change their bitmap in place leave
				// the kept page untouched for Undo.
				_surface.Image = _edit(new Bitmap(_old));
			}

			public void Undo()
			{
				_surface.Image = _old;
			}
		}
	}
}

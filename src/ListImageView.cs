/*
 * Shows a list of images as owner-drawn items, each sized to nearly fill the list, so roughly one
 * image is in view at a time. Selecting an item raises SelectedItemChanging with the previous and
 * new items, then moves the Selected flag that the drawing code uses for the focus rectangle.
 * _current tracks the selected item so the Delete key can remove it and dispose its image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace MinoTia.Imaging
{
	/// <summary>
	/// Summary description for ListImageView.
	/// </summary>
	public class ListImageView : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListBox _lstBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Raised before the Selected flags move; OldImage is null for the first selection, and
		/// both items are null once the last item is deleted.
		/// </summary>
		public event SelectedItemChangingEventHandler SelectedItemChanging;

		private ImageItem _current = null;


		public ListImageView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);

			_lstBox.SelectedIndexChanged += new EventHandler(_lstBox_SelectedIndexChanged);
			_lstBox.MeasureItem +=new MeasureItemEventHandler(_lstBox_MeasureItem);
			_lstBox.DrawItem += new DrawItemEventHandler(_lstBox_DrawItem);
		}

		//Adds an image to the list
		public void Add(Image i)
		{
			ImageItem it = new ImageItem(i);
			// Names come from the item count at insertion, so they can repeat after a delete: with
			// items 0, 1 and 2, deleting 0 and adding again gives a second 2.
			it.Name = _lstBox.Items.Count.ToString();

			_lstBox.Items.Add(it);
		}

		public ImageItem SelectedItem
		{
			get
			{
				if (_lstBox.Items.Count < 1)
					return null;

				if (_lstBox.SelectedIndex == -1)
					return null;

				return (ImageItem)_lstBox.Items[_lstBox.SelectedIndex];
			}
		}

		public List<Image> Images
		{
			get
			{
				List<Image> list = new List<Image>();

				foreach(ImageItem i in _lstBox.Items)
				{
					list.Add(i.Image);
				}

				return list;
			}
			// The setter clears the list without disposing the old images or raising
			// SelectedItemChanging, and names restart at 0.
			set
			{
				this.Clear();

				foreach(Image i in value)
				{
					this.Add(i);
				}
			}
		}

		//Clears the list
		private void Clear()
		{
			_current = null;
			_lstBox.Items.Clear();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._lstBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// _lstBox
			// 
			this._lstBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lstBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this._lstBox.Location = new System.Drawing.Point(0, 0);
			this._lstBox.Name = "_lstBox";
			this._lstBox.Size = new System.Drawing.Size(240, 368);
			this._lstBox.TabIndex = 0;
			// 
			// ListImageView
			// 
			this.Controls.Add(this._lstBox);
			this.Name = "ListImageView";
			this.Size = new System.Drawing.Size(240, 368);
			this.Resize += new System.EventHandler(this.ListImageView_Resize);
			this.ResumeLayout(false);

		}
		#endregion

		#region Handlers

		private void _lstBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A cleared selection is ignored, so _current keeps pointing at the last selected
			// item.
			if (_lstBox.SelectedIndex == -1)
				return;

			ImageItem item = (ImageItem)_lstBox.Items[_lstBox.SelectedIndex];


			if (SelectedItemChanging != null)
			{
				SelectedItemChangingEventArgs se = new SelectedItemChangingEventArgs(_current, item);
				this.SelectedItemChanging(this, se);
			}

			if (_current != null)
			{
				_current.Selected = false;
			}

			item.Selected = true;
			_current = item;
		}

		private void _lstBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (_lstBox.Items.Count < 1)
				return;

			e.DrawBackground();

			if ((e.Index < 0) || (e.Index >= _lstBox.Items.Count))
				return;

			ImageItem it = (ImageItem)_lstBox.Items[e.Index];

			if (it != null && it.Image != null)
			{
				// The image is stretched to the item bounds, so its aspect ratio is not kept.
				e.Graphics.DrawImage(it.Image, e.Bounds, 0, 0, it.Image.Width,
					it.Image.Height, GraphicsUnit.Pixel);

			}

			//Draw a border around the image
			using (Pen p = new Pen(Color.Blue, 3))
			{
				e.Graphics.DrawRectangle(p, e.Bounds);
			}
			
			// The focus rectangle follows the item's Selected flag, not the draw state.
			if (it != null && it.Selected)
			{
				e.DrawFocusRectangle();
			}
			
		}

		//Here's where we remove from the list on delete
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (_lstBox.SelectedIndex == -1)
				return base.ProcessCmdKey (ref msg, keyData);

			switch (keyData)
			{
				case Keys.Delete :
					
					if (_current != null)
					{
						//Remove from list
						_lstBox.Items.Remove(_current);

						if (_current.Image != null)
						{
							//Do also delete the image from memory
							_current.Image.Dispose();
						}
					}

					// _current is cleared before reselecting, so the following selection change
					// reports no old item and does not touch the removed item.
					_current = null;

					if (_lstBox.Items.Count > 0)
					{
						_lstBox.SelectedIndex = 0;
					}
					else if (this.SelectedItemChanging != null)
					{
						SelectedItemChangingEventArgs se = new SelectedItemChangingEventArgs(null, null);
						this.SelectedItemChanging(this, se);
					}

					// Returning true marks Delete as handled, so the list box does not also
					// process it.
					return true;
			}

			return base.ProcessCmdKey (ref msg, keyData);
		}

		private void _lstBox_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			// Every item gets the list's client size less 10 pixels; ListImageView_Resize only
			// invalidates the list and does not ask for items to be measured again.
			e.ItemHeight = _lstBox.ClientRectangle.Height - 10;
			e.ItemWidth = _lstBox.ClientRectangle.Width - 10;
		}

		private void ListImageView_Resize(object sender, EventArgs e)
		{
			_lstBox.Invalidate();
		}
		#endregion
		
	}

	#region EventArg classes
	public delegate void SelectedItemChangingEventHandler(object sender, SelectedItemChangingEventArgs args);

	/// <summary>
	/// OldImage and NewImage return ImageItem wrappers, not Image objects; either may be null.
	/// </summary>
	public class SelectedItemChangingEventArgs : EventArgs
	{
		private ImageItem _old = null;
		private ImageItem _new = null;

		public SelectedItemChangingEventArgs(ImageItem oldi, ImageItem newi)
		{
			_old = oldi;
			_new = newi;
		}

		public ImageItem OldImage
		{
			get
			{
				return _old;
			}
		}

		public ImageItem NewImage
		{
			get
			{
				return _new;
			}
		}
	}
	#endregion
}

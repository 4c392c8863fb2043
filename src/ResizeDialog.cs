/*
 * Edits a target width and height, optionally kept in proportion to the size given to the
 * constructor. The up-down controls and check box are bound to RWidth, RHeight and AspectRatio, so
 * user edits go through the setters. With the ratio on, setting one side recomputes the other, and
 * _bintern stops that recomputed assignment from recomputing the first side.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX.EditControls;


namespace MinoTia.Imaging
{
	/// <summary>
	/// Summary description for ResizeDialog.
	/// </summary>
	public class ResizeDialog : System.Windows.Forms.Form
	{
		private UIGroupBox _grp;
		private System.Windows.Forms.Label _lblWidth;
		private System.Windows.Forms.Label _lblHeight;
		private System.Windows.Forms.Label _lblAspect;
		private System.Windows.Forms.CheckBox _chkRatio;
		private Janus.Windows.GridEX.EditControls.IntegerUpDown _nWidth;
		private Janus.Windows.GridEX.EditControls.IntegerUpDown _nHeight;
		private System.Windows.Forms.Button _cmdOK;
		private System.Windows.Forms.Button _cmdCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Windows Forms binding watches events named after a property plus Changed, so these let
		/// the bound controls pick up values set in code.
		/// </summary>
		public event EventHandler RHeightChanged;
		public event EventHandler RWidthChanged;
		public event EventHandler AspectRatioChanged;

		//internal fields
		bool _bintern = false;
		int _height = 1;
		int _width = 1;
		/// <summary>
		/// The original size is the base of every ratio; with the parameterless constructor it
		/// stays 1 by 1, so setting RWidth to 200 also sets RHeight to 200.
		/// </summary>
		int _oldheight = 1;
		int _oldwidth = 1;
		bool _aspect = true;

		#region Constructors
		public ResizeDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//Set the data bindings right now.
			SetDataBindings();
		}

		public ResizeDialog(int width, int height) : this()
		{
			_oldwidth = width;
			_oldheight = height;
			// _bintern is raised so the two assignments store the given size without running the
			// ratio calculation.
			_bintern = true;
			RWidth = width;
			RHeight = height;
			_bintern = false;
		}
		#endregion

		#region DataBinding
		
		//Sets the correct data binding to show values
		private void SetDataBindings()
		{
			_nHeight.DataBindings.Clear();
			_nHeight.DataBindings.Add("Value", this, "RHeight");
			
			_nWidth.DataBindings.Clear();
			_nWidth.DataBindings.Add("Value", this, "RWidth");

			_chkRatio.DataBindings.Clear();
			_chkRatio.DataBindings.Add("Checked", this, "AspectRatio");
		}
		#endregion

		#region Properties

		public bool AspectRatio
		{
			get
			{
				return _aspect;
			}
			set
			{
				// Changing the flag does not recompute either side; it only affects later
				// assignments.
				_aspect = value;

				if (AspectRatioChanged != null)
					AspectRatioChanged(this, EventArgs.Empty);
			}
		}

		public int RWidth
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;

				if (_aspect && !_bintern)
				{
					CalculateX();
				}

				if (RWidthChanged != null)
					RWidthChanged(this, EventArgs.Empty);
			}
		}

		public int RHeight
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;

				if (_aspect && !_bintern)
				{
					CalculateY();
				}

				if (RHeightChanged != null)
					RHeightChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Helper methods
		//Calculate new height
		private void CalculateX()
		{
			// Despite its name this sets the height: for an 800 by 600 original, a width of 400
			// gives ratio 0.5 and height 300; a width of 1 gives 0.75, truncated to 0 and raised
			// to 1.
			float ratio = (float)this.RWidth / (float)_oldwidth;

			_bintern = true;
			int temp = (int)(_oldheight * ratio);

			if (temp <= 0)
			{
				this.RHeight = 1;
			}
			else
			{
				this.RHeight = temp;
			}
			_bintern = false;
		}

		//Calculate new width
		private void CalculateY()
		{
			// Mirror of CalculateX, setting the width from the height ratio; _bintern keeps the
			// RWidth setter from calling CalculateX back.
			float ratio = (float)this.RHeight / (float)_oldheight;

			_bintern = true;
			int temp = (int)(_oldwidth * ratio);

			if (temp <= 0)
			{
				this.RWidth = 1;
			}
			else
			{
				this.RWidth = temp;
			}
			_bintern = false;
		}
		#endregion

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._grp = new Janus.Windows.EditControls.UIGroupBox();
			this._nHeight = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
			this._nWidth = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
			this._chkRatio = new System.Windows.Forms.CheckBox();
			this._cmdCancel = new System.Windows.Forms.Button();
			this._cmdOK = new System.Windows.Forms.Button();
			this._lblAspect = new System.Windows.Forms.Label();
			this._lblHeight = new System.Windows.Forms.Label();
			this._lblWidth = new System.Windows.Forms.Label();
			this._grp.SuspendLayout();
			this.SuspendLayout();
			// 
			// _grp
			// 
			this._grp.Controls.Add(this._nHeight);
			this._grp.Controls.Add(this._nWidth);
			this._grp.Controls.Add(this._chkRatio);
			this._grp.Controls.Add(this._cmdCancel);
			this._grp.Controls.Add(this._cmdOK);
			this._grp.Controls.Add(this._lblAspect);
			this._grp.Controls.Add(this._lblHeight);
			this._grp.Controls.Add(this._lblWidth);
			this._grp.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grp.Location = new System.Drawing.Point(0, 0);
			this._grp.Name = "_grp";
			this._grp.Size = new System.Drawing.Size(282, 199);
			this._grp.TabIndex = 0;
			this._grp.TabStop = false;
			// 
			// _nHeight
			// 
			this._nHeight.BackColor = System.Drawing.SystemColors.Window;
			this._nHeight.ForeColor = System.Drawing.SystemColors.WindowText;
			this._nHeight.ImageVerticalAlignment = Janus.Windows.GridEX.ImageVerticalAlignment.Middle;
			this._nHeight.Increment = 1;
			this._nHeight.Location = new System.Drawing.Point(112, 72);
			this._nHeight.Maximum = 1000000;
			this._nHeight.Minimum = 1;
			this._nHeight.Name = "_nHeight";
			this._nHeight.Size = new System.Drawing.Size(136, 20);
			this._nHeight.TabIndex = 12;
			this._nHeight.Value = 1;
			// 
			// _nWidth
			// 
			this._nWidth.BackColor = System.Drawing.SystemColors.Window;
			this._nWidth.ForeColor = System.Drawing.SystemColors.WindowText;
			this._nWidth.ImageVerticalAlignment = Janus.Windows.GridEX.ImageVerticalAlignment.Middle;
			this._nWidth.Increment = 1;
			this._nWidth.Location = new System.Drawing.Point(112, 40);
			this._nWidth.Maximum = 1000000;
			this._nWidth.Minimum = 1;
			this._nWidth.Name = "_nWidth";
			this._nWidth.Size = new System.Drawing.Size(136, 20);
			this._nWidth.TabIndex = 11;
			this._nWidth.Value = 1;
			// 
			// _chkRatio
			// 
			this._chkRatio.Location = new System.Drawing.Point(120, 128);
			this._chkRatio.Name = "_chkRatio";
			this._chkRatio.Size = new System.Drawing.Size(24, 16);
			this._chkRatio.TabIndex = 10;
			// 
			// _cmdCancel
			// 
			this._cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cmdCancel.Location = new System.Drawing.Point(216, 168);
			this._cmdCancel.Name = "_cmdCancel";
			this._cmdCancel.Size = new System.Drawing.Size(56, 24);
			this._cmdCancel.TabIndex = 7;
			this._cmdCancel.Text = "Cancel";
			// 
			// _cmdOK
			// 
			this._cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._cmdOK.Location = new System.Drawing.Point(152, 168);
			this._cmdOK.Name = "_cmdOK";
			this._cmdOK.Size = new System.Drawing.Size(56, 24);
			this._cmdOK.TabIndex = 6;
			this._cmdOK.Text = "OK";
			// 
			// _lblAspect
			// 
			this._lblAspect.Location = new System.Drawing.Point(16, 128);
			this._lblAspect.Name = "_lblAspect";
			this._lblAspect.Size = new System.Drawing.Size(88, 16);
			this._lblAspect.TabIndex = 2;
			this._lblAspect.Text = "Maintain Ratio";
			// 
			// _lblHeight
			// 
			this._lblHeight.Location = new System.Drawing.Point(32, 72);
			this._lblHeight.Name = "_lblHeight";
			this._lblHeight.Size = new System.Drawing.Size(64, 16);
			this._lblHeight.TabIndex = 1;
			this._lblHeight.Text = "Height";
			// 
			// _lblWidth
			// 
			this._lblWidth.Location = new System.Drawing.Point(32, 40);
			this._lblWidth.Name = "_lblWidth";
			this._lblWidth.Size = new System.Drawing.Size(64, 16);
			this._lblWidth.TabIndex = 0;
			this._lblWidth.Text = "Width";
			// 
			// ResizeDialog
			// 
			this.AcceptButton = this._cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._cmdCancel;
			this.ClientSize = new System.Drawing.Size(282, 199);
			this.Controls.Add(this._grp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ResizeDialog";
			this.Text = "Resize";
			this._grp.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}

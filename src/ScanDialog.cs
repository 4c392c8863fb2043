/*
 * Collects images from a TWAIN scanner or from image files into a thumbnail list, and lets the
 * selected image be edited. A scan starts in Acquire, which disables the form and installs the
 * form as an application message filter. PreFilterMessage then passes each message to the Twain
 * object and, when a transfer is ready, pulls images with the chosen transfer type into the list.
 * EndingScan undoes the filter and re-enables the form; TWAIN error events rebuild the Twain
 * object through Reinit. The Settings commands change _showUi and _transferType, which are read
 * only at the next Acquire.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using MinoTia.Imaging.TwainLib;
using System.Collections.Generic;

namespace MinoTia.Imaging {
    public partial class ScanDialog : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter {
        /// <summary>
        /// Created in Init and replaced by a fresh instance on each Reinit, so handlers must be
        /// attached per instance.
        /// </summary>
        private MinoTia.Imaging.TwainLib.Twain _tw = null;
        /// <summary>
        /// True while this form is registered as a message filter; it keeps Acquire and EndingScan
        /// from adding or removing the filter twice.
        /// </summary>
        private bool _msgFilter = false;
        private bool _showUi = true;
        /// <summary>
        /// Memory is the starting choice, so Buffered Memory Transfer shows as checked when the
        /// form opens.
        /// </summary>
        private MinoTia.Imaging.TwainLib.TwainTransferType _transferType = MinoTia.Imaging.TwainLib.TwainTransferType.Memory;
        /// <summary>
        /// Holds only the batch from the most recent transfer; each transfer replaces it with the
        /// list the Twain call returns.
        /// </summary>
        private List<Image> _images = new List<Image>();

        public ScanDialog() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            _imgEditor.ImageChanged += new EventHandler(_imgEditor_ImageChanged);
            _lstImage.SelectedItemChanging += new SelectedItemChangingEventHandler(_lstImage_SelectedItemChanging);
            // Init must follow InitializeComponent, and reading Handle there creates the window
            // handle early so the Twain object can be bound to it.
            Init();

            // Each Settings command runs its Execute, then every Update shows the choice.
            _cmdShowUI.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(_acShowUI_Execute);
            _cmdNativeTransfer.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(_acNativeTransfer_Execute);
            _cmdFileTransfer.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(_acFileTransfer_Execute);
            _cmdMemTransfer.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(_acMemTransfer_Execute);
            EventHandler update = new EventHandler(_acShowUI_Update);
            update += new EventHandler(_acNativeTransfer_Update);
            update += new EventHandler(_acFileTransfer_Update);
            update += new EventHandler(_acMemTransfer_Update);
            foreach (Janus.Windows.UI.CommandBars.UICommand cmd in new Janus.Windows.UI.CommandBars.UICommand[] { _cmdShowUI, _cmdNativeTransfer, _cmdFileTransfer, _cmdMemTransfer }) {
                cmd.Click += delegate { update(this, EventArgs.Empty); };
            }
            // Runs every Update once so the initial check marks match the fields: Show Scanner
            // Interface checked, Memory checked, the other two unchecked.
            update(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns the list view's collection, which gathers every scanned or loaded image, not
        /// just the last batch in _images.
        /// </summary>
        public List<Image> Images {
            get { return _lstImage.Images; }
        }

        #region IMessageFilter Members

        /// <summary>
        /// Under IMessageFilter, returning false lets a message continue to normal dispatch, while
        /// true consumes it; only messages the Twain object recognises are consumed.
        /// </summary>
        public bool PreFilterMessage(ref Message m) {
            TwainCommand cmd = _tw.PassMessage(ref m);
            if(cmd == TwainCommand.Not) return false;
            switch(cmd) {
                case TwainCommand.CloseRequest:
                    EndingScan();
                    _tw.CloseSrc();
                    break;
                case TwainCommand.CloseOk:
                    EndingScan();
                    _tw.CloseSrc();
                    break;
                case TwainCommand.DeviceEvent:
                    break;
                // The transfer kind is taken from _transferType as it stood when this transfer
                // arrived; if the value matched no case, _images would stay empty.
                case TwainCommand.TransferReady:
                    try {
                        Cursor.Current = Cursors.WaitCursor;
                        _images.Clear();
                        switch(_transferType) {
                            case MinoTia.Imaging.TwainLib.TwainTransferType.Native:
                                _images = _tw.DoNativeTransfer();
                                break;
                            case MinoTia.Imaging.TwainLib.TwainTransferType.Memory:
                            _images = _tw.DoMemTransfer();
                                break;
                            case MinoTia.Imaging.TwainLib.TwainTransferType.File:
                                _images = _tw.DoFileTransfer();
                                break;
                        }
                    } finally {
                        Cursor.Current = Cursors.Default;
                    }
                    // The filter is removed and the source closed before the images are added, so
                    // the form is usable again when the thumbnails appear.
                    EndingScan();
                    _tw.CloseSrc();
                    foreach (Image image in _images) {
                        _lstImage.Add(image);
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// For example, a three-page TIFF yields three new bitmaps, while a single-page JPEG yields
        /// the loaded image itself.
        /// </summary>
        private List<Image> FromFile(string filename) {
            List<Image> images = new List<Image>();
            Image original = Image.FromFile(filename);
            if (original.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page) > 1) {
                for (int i = 0; i < original.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page); ++i) {
                    // Each page is drawn onto a new bitmap of the same size and resolution, because
                    // the loaded image shows only its active frame and a page shares that one object.
                    original.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, i);
                    Bitmap current = new Bitmap(original.Width, original.Height);
                    current.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                    Graphics g = Graphics.FromImage(current);
                    // Nearest-neighbour with an unscaled draw copies pixels one to one, so page
                    // content is not resampled.
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    g.DrawImageUnscaled(original, 0, 0);
                    g.Dispose();
                    images.Add(current);
                }
                // Only the multi-page source is disposed, since each page was copied; in the
                // single-page branch the loaded image itself is handed to the caller.
                original.Dispose();
            } else {
                images.Add(original);
            }
            return images;
        }
        #endregion

        private void Init() {
            this._tw = new MinoTia.Imaging.TwainLib.Twain();
            _tw.Init(this.Handle);
            _tw.TwainEvent += new TwainEventHandler(_tw_TwainEvent);
        }

        /// <summary>
        /// Tears down the current Twain object completely, restoring the form first, then builds a
        /// new one through Init.
        /// </summary>
        private void Reinit() {
            try {
                _tw.TwainEvent -= new TwainEventHandler(_tw_TwainEvent);
            } catch { }
            EndingScan();
            _tw.Finish();
            _tw.Dispose();
            _tw = null;
            Init();
        }

        /// <summary>
        /// The adf flag selects the automatic feeder; the form stays disabled until EndingScan runs
        /// from a close, finish, cancel or transfer.
        /// </summary>
        private void Acquire(bool adf) {
            if(!_msgFilter) {
                this.Enabled = false;
                _msgFilter = true;
                Application.AddMessageFilter(this);
            }
            _tw.ShowUI = _showUi;
            _tw.ADF = adf;
            _tw.TransferType = _transferType;
            _tw.Acquire();
        }

        /// <summary>
        /// Safe to call more than once: after the first call _msgFilter is false and later calls do
        /// nothing.
        /// </summary>
        private void EndingScan() {
            if(_msgFilter) {
                Application.RemoveMessageFilter(this);
                _msgFilter = false;
                this.Enabled = true;
                this.Activate();
            }
        }

        private void _acShowUI_Execute(object sender, EventArgs e) {
            _showUi = !_showUi;
        }

        private void _acShowUI_Update(object sender, EventArgs e) {
            _cmdShowUI.Checked = _showUi;
        }

        private void _acFileTransfer_Execute(object sender, EventArgs e) {
            _transferType = MinoTia.Imaging.TwainLib.TwainTransferType.File;
        }

        private void _acFileTransfer_Update(object sender, EventArgs e) {
            _cmdFileTransfer.Checked = _transferType == MinoTia.Imaging.TwainLib.TwainTransferType.File;
        }

        private void _acNativeTransfer_Execute(object sender, EventArgs e) {
            _transferType = MinoTia.Imaging.TwainLib.TwainTransferType.Native;
        }

        private void _acNativeTransfer_Update(object sender, EventArgs e) {
            _cmdNativeTransfer.Checked = _transferType == MinoTia.Imaging.TwainLib.TwainTransferType.Native;
        }

        private void _acMemTransfer_Execute(object sender, EventArgs e) {
            _transferType = MinoTia.Imaging.TwainLib.TwainTransferType.Memory;
        }

        private void _acMemTransfer_Update(object sender, EventArgs e) {
            _cmdMemTransfer.Checked = _transferType == MinoTia.Imaging.TwainLib.TwainTransferType.Memory;
        }

        /// <summary>
        /// Writes the edited image back into the selected list item, and Invalidate(true) repaints
        /// the list and its child controls so the thumbnail updates.
        /// </summary>
        private void _imgEditor_ImageChanged(object sender, EventArgs args) {
            ImageItem current = _lstImage.SelectedItem;
            if(current != null) {
                current.Image = _imgEditor.Image;
                _lstImage.Invalidate(true);
            }
        }

        /// <summary>
        /// Saves the editor's current image into the item being left before loading the new one, so
        /// edits survive a change of selection.
        /// </summary>
        private void _lstImage_SelectedItemChanging(object sender, SelectedItemChangingEventArgs args) {
            if(args.OldImage != null) {
                args.OldImage.Image = _imgEditor.Image;
            }
            if(args.NewImage != null) {
                _imgEditor.Image = args.NewImage.Image;
            } else {
                // With no new selection the editor is cleared and repainted at once.
                _imgEditor.Image = null;
                _imgEditor.Refresh();
            }
        }

        #region TWAIN event handlers

        /// <summary>
        /// Opening the data source and general failure rebuild the Twain object; finish and cancel
        /// only restore the form.
        /// </summary>
        void _tw_TwainEvent(object sender, MinoTia.Imaging.TwainLib.TwainEventArgs args) {
            switch(args.Err) {
                case TwainError.OpenDS:
                    Reinit();
                    break;
                case TwainError.Finish:
                    EndingScan();
                    break;
                case TwainError.Cancel:
                    EndingScan();
                    break;
                case TwainError.Failure:
                    Reinit();
                    break;
            }
        }

#endregion

        private void _cmdAcquire_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e) {
            Acquire(false);
        }

        private void _cmdAdfAquire_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e) {
            Acquire(true);
        }

        private void _cmdOpenFile_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e) {
            OpenFileDialog dlg = new OpenFileDialog();
            // Three filter choices; a multi-page TIFF chosen here is split into pages by FromFile.
            dlg.Filter = "Bitmap files (*.bmp)|*.bmp|JPEG Files (*.jpg)|*.jpg|Tiff files (*.tif,*.tiff)|*.tif;*.tiff";
            dlg.RestoreDirectory = true;
            if(DialogResult.OK == dlg.ShowDialog()) {
                List<Image> images = FromFile(dlg.FileName);
                foreach(Image image in images) {
                    _lstImage.Add(image);
                }
            }
        }

        private void _cmdSelectSource_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e) {
            _tw.Select();
        }
    }
}

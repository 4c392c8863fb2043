namespace MinoTia.Imaging
{
    partial class ScanDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                _tw.Finish();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanDialog));
         this._commandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
         this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
         this._menu = new Janus.Windows.UI.CommandBars.UICommandBar();
         this.Image1 = new Janus.Windows.UI.CommandBars.UICommand("Image");
         this.Settings1 = new Janus.Windows.UI.CommandBars.UICommand("Settings");
         this._toolbar = new Janus.Windows.UI.CommandBars.UICommandBar();
         this.OpenFile2 = new Janus.Windows.UI.CommandBars.UICommand("OpenFile");
         this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
         this.Acquire2 = new Janus.Windows.UI.CommandBars.UICommand("Acquire");
         this.AfdAquire2 = new Janus.Windows.UI.CommandBars.UICommand("AdfAquire");
         this._cmdImage = new Janus.Windows.UI.CommandBars.UICommand("Image");
         this.OpenFile1 = new Janus.Windows.UI.CommandBars.UICommand("OpenFile");
         this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
         this.SelectSource1 = new Janus.Windows.UI.CommandBars.UICommand("SelectSource");
         this.Acquire1 = new Janus.Windows.UI.CommandBars.UICommand("Acquire");
         this.AfdAquire1 = new Janus.Windows.UI.CommandBars.UICommand("AdfAquire");
         this._cmdSettings = new Janus.Windows.UI.CommandBars.UICommand("Settings");
         this.ShowUI1 = new Janus.Windows.UI.CommandBars.UICommand("ShowUI");
         this.NativeTransfer1 = new Janus.Windows.UI.CommandBars.UICommand("NativeTransfer");
         this.FileTransfer1 = new Janus.Windows.UI.CommandBars.UICommand("FileTransfer");
         this.MemTransfer1 = new Janus.Windows.UI.CommandBars.UICommand("MemTransfer");
         this._cmdOpenFile = new Janus.Windows.UI.CommandBars.UICommand("OpenFile");
         this._cmdSelectSource = new Janus.Windows.UI.CommandBars.UICommand("SelectSource");
         this._cmdAcquire = new Janus.Windows.UI.CommandBars.UICommand("Acquire");
         this._cmdAdfAquire = new Janus.Windows.UI.CommandBars.UICommand("AdfAquire");
         this._cmdShowUI = new Janus.Windows.UI.CommandBars.UICommand("ShowUI");
         this._cmdNativeTransfer = new Janus.Windows.UI.CommandBars.UICommand("NativeTransfer");
         this._cmdFileTransfer = new Janus.Windows.UI.CommandBars.UICommand("FileTransfer");
         this._cmdMemTransfer = new Janus.Windows.UI.CommandBars.UICommand("MemTransfer");
         this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
         this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
         this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
         this._splitContainer = new System.Windows.Forms.SplitContainer();
         this._lstImage = new MinoTia.Imaging.ListImageView();
         this._imgEditor = new MinoTia.Imaging.ImageEditor();
         ((System.ComponentModel.ISupportInitialize)(this._commandManager)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this._menu)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this._toolbar)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
         this.TopRebar1.SuspendLayout();
         this._splitContainer.Panel1.SuspendLayout();
         this._splitContainer.Panel2.SuspendLayout();
         this._splitContainer.SuspendLayout();
         this.SuspendLayout();
         // 
         // _commandManager
         // 
         this._commandManager.BottomRebar = this.BottomRebar1;
         this._commandManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this._menu,
            this._toolbar});
         this._commandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this._cmdImage,
            this._cmdSettings,
            this._cmdOpenFile,
            this._cmdSelectSource,
            this._cmdAcquire,
            this._cmdAdfAquire,
            this._cmdShowUI,
            this._cmdNativeTransfer,
            this._cmdFileTransfer,
            this._cmdMemTransfer});
         this._commandManager.ContainerControl = this;
         this._commandManager.Id = new System.Guid("d2ef464c-10f6-48d5-885b-eabe59f746e6");
         this._commandManager.LeftRebar = this.LeftRebar1;
         this._commandManager.RightRebar = this.RightRebar1;
         this._commandManager.TopRebar = this.TopRebar1;
         // 
         // BottomRebar1
         // 
         this.BottomRebar1.CommandManager = this._commandManager;
         this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
         this.BottomRebar1.Name = "BottomRebar1";
         this.BottomRebar1.Size = new System.Drawing.Size(0, 0);
         this.BottomRebar1.TabIndex = 0;
         // 
         // _menu
         // 
         this._menu.CommandBarType = Janus.Windows.UI.CommandBars.CommandBarType.Menu;
         this._menu.CommandManager = this._commandManager;
         this._menu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Image1,
            this.Settings1});
         this._menu.Key = "Menu";
         this._menu.Location = new System.Drawing.Point(0, 0);
         this._menu.Name = "_menu";
         this._menu.RowIndex = 0;
         this._menu.Size = new System.Drawing.Size(714, 24);
         this._menu.TabIndex = 0;
         this._menu.Text = "Menu";
         // 
         // Image1
         // 
         this.Image1.Key = "Image";
         this.Image1.Name = "Image1";
         // 
         // Settings1
         // 
         this.Settings1.Key = "Settings";
         this.Settings1.Name = "Settings1";
         // 
         // _toolbar
         // 
         this._toolbar.CommandManager = this._commandManager;
         this._toolbar.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.OpenFile2,
            this.Separator2,
            this.Acquire2,
            this.AfdAquire2});
         this._toolbar.CommandsStyle = Janus.Windows.UI.CommandBars.CommandStyle.ImageOnly;
         this._toolbar.Key = "Toolbar";
         this._toolbar.Location = new System.Drawing.Point(0, 24);
         this._toolbar.Name = "_toolbar";
         this._toolbar.RowIndex = 1;
         this._toolbar.Size = new System.Drawing.Size(95, 26);
         this._toolbar.TabIndex = 1;
         this._toolbar.Text = "Toolbar";
         // 
         // OpenFile2
         // 
         this.OpenFile2.Key = "OpenFile";
         this.OpenFile2.Name = "OpenFile2";
         // 
         // Separator2
         // 
         this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
         this.Separator2.Key = "Separator";
         this.Separator2.Name = "Separator2";
         // 
         // Acquire2
         // 
         this.Acquire2.Key = "Acquire";
         this.Acquire2.Name = "Acquire2";
         // 
         // AfdAquire2
         // 
         this.AfdAquire2.Key = "AdfAquire";
         this.AfdAquire2.Name = "AfdAquire2";
         // 
         // _cmdImage
         // 
         this._cmdImage.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.OpenFile1,
            this.Separator1,
            this.SelectSource1,
            this.Acquire1,
            this.AfdAquire1});
         this._cmdImage.Key = "Image";
         this._cmdImage.Name = "_cmdImage";
         this._cmdImage.Text = "&Image";
         // 
         // OpenFile1
         // 
         this.OpenFile1.Key = "OpenFile";
         this.OpenFile1.Name = "OpenFile1";
         // 
         // Separator1
         // 
         this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
         this.Separator1.Key = "Separator";
         this.Separator1.Name = "Separator1";
         // 
         // SelectSource1
         // 
         this.SelectSource1.Key = "SelectSource";
         this.SelectSource1.Name = "SelectSource1";
         // 
         // Acquire1
         // 
         this.Acquire1.Key = "Acquire";
         this.Acquire1.Name = "Acquire1";
         // 
         // AfdAquire1
         // 
         this.AfdAquire1.Key = "AdfAquire";
         this.AfdAquire1.Name = "AfdAquire1";
         // 
         // _cmdSettings
         // 
         this._cmdSettings.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ShowUI1,
            this.NativeTransfer1,
            this.FileTransfer1,
            this.MemTransfer1});
         this._cmdSettings.Key = "Settings";
         this._cmdSettings.Name = "_cmdSettings";
         this._cmdSettings.Text = "&Settings";
         // 
         // ShowUI1
         // 
         this.ShowUI1.Key = "ShowUI";
         this.ShowUI1.Name = "ShowUI1";
         // 
         // NativeTransfer1
         // 
         this.NativeTransfer1.Key = "NativeTransfer";
         this.NativeTransfer1.Name = "NativeTransfer1";
         // 
         // FileTransfer1
         // 
         this.FileTransfer1.Key = "FileTransfer";
         this.FileTransfer1.Name = "FileTransfer1";
         // 
         // MemTransfer1
         // 
         this.MemTransfer1.Key = "MemTransfer";
         this.MemTransfer1.Name = "MemTransfer1";
         // 
         // _cmdOpenFile
         // 
         this._cmdOpenFile.Icon = ((System.Drawing.Icon)(resources.GetObject("_cmdOpenFile.Icon")));
         this._cmdOpenFile.Key = "OpenFile";
         this._cmdOpenFile.Name = "_cmdOpenFile";
         this._cmdOpenFile.Text = "From File";
         this._cmdOpenFile.ToolTipText = "From File";
         this._cmdOpenFile.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this._cmdOpenFile_Click);
         // 
         // _cmdSelectSource
         // 
         this._cmdSelectSource.Key = "SelectSource";
         this._cmdSelectSource.Name = "_cmdSelectSource";
         this._cmdSelectSource.Text = "Select Source";
         this._cmdSelectSource.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this._cmdSelectSource_Click);
         // 
         // _cmdAcquire
         // 
         this._cmdAcquire.Icon = ((System.Drawing.Icon)(resources.GetObject("_cmdAcquire.Icon")));
         this._cmdAcquire.Key = "Acquire";
         this._cmdAcquire.Name = "_cmdAcquire";
         this._cmdAcquire.Text = "Acquire";
         this._cmdAcquire.ToolTipText = "Acquire";
         this._cmdAcquire.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this._cmdAcquire_Click);
         // 
         // _cmdAdfAquire
         // 
         this._cmdAdfAquire.Icon = ((System.Drawing.Icon)(resources.GetObject("_cmdAdfAquire.Icon")));
         this._cmdAdfAquire.Key = "AdfAquire";
         this._cmdAdfAquire.Name = "_cmdAdfAquire";
         this._cmdAdfAquire.Text = "Automatic Feeder Acquire";
         this._cmdAdfAquire.ToolTipText = "Automatic Feeder Acquire";
         this._cmdAdfAquire.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this._cmdAdfAquire_Click);
         // 
         // _cmdShowUI
         // 
         this._cmdShowUI.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
         this._cmdShowUI.Key = "ShowUI";
         this._cmdShowUI.Name = "_cmdShowUI";
         this._cmdShowUI.Text = "Show Scanner Interface";
         // 
         // _cmdNativeTransfer
         // 
         this._cmdNativeTransfer.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
         this._cmdNativeTransfer.Key = "NativeTransfer";
         this._cmdNativeTransfer.Name = "_cmdNativeTransfer";
         this._cmdNativeTransfer.Text = "Native Memory Transfer";
         // 
         // _cmdFileTransfer
         // 
         this._cmdFileTransfer.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
         this._cmdFileTransfer.Key = "FileTransfer";
         this._cmdFileTransfer.Name = "_cmdFileTransfer";
         this._cmdFileTransfer.Text = "Filer Transfer";
         // 
         // _cmdMemTransfer
         // 
         this._cmdMemTransfer.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
         this._cmdMemTransfer.Key = "MemTransfer";
         this._cmdMemTransfer.Name = "_cmdMemTransfer";
         this._cmdMemTransfer.Text = "Buffered Memory Transfer";
         // 
         // LeftRebar1
         // 
         this.LeftRebar1.CommandManager = this._commandManager;
         this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
         this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
         this.LeftRebar1.Name = "LeftRebar1";
         this.LeftRebar1.Size = new System.Drawing.Size(0, 0);
         this.LeftRebar1.TabIndex = 0;
         // 
         // RightRebar1
         // 
         this.RightRebar1.CommandManager = this._commandManager;
         this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
         this.RightRebar1.Location = new System.Drawing.Point(0, 0);
         this.RightRebar1.Name = "RightRebar1";
         this.RightRebar1.Size = new System.Drawing.Size(0, 0);
         this.RightRebar1.TabIndex = 0;
         // 
         // TopRebar1
         // 
         this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this._menu,
            this._toolbar});
         this.TopRebar1.CommandManager = this._commandManager;
         this.TopRebar1.Controls.Add(this._menu);
         this.TopRebar1.Controls.Add(this._toolbar);
         this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
         this.TopRebar1.Location = new System.Drawing.Point(0, 0);
         this.TopRebar1.Name = "TopRebar1";
         this.TopRebar1.Size = new System.Drawing.Size(714, 50);
         this.TopRebar1.TabIndex = 0;
         // 
         // _splitContainer
         // 
         this._splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         this._splitContainer.Location = new System.Drawing.Point(0, 50);
         this._splitContainer.Name = "_splitContainer";
         // 
         // splitContainer.Panel1
         // 
         this._splitContainer.Panel1.Controls.Add(this._lstImage);
         // 
         // splitContainer.Panel2
         // 
         this._splitContainer.Panel2.Controls.Add(this._imgEditor);
         this._splitContainer.Size = new System.Drawing.Size(714, 392);
         this._splitContainer.SplitterDistance = 192;
         this._splitContainer.TabIndex = 1;
         // 
         // _lstImage
         // 
         this._lstImage.Dock = System.Windows.Forms.DockStyle.Fill;
         this._lstImage.Images = ((System.Collections.Generic.List<System.Drawing.Image>)(resources.GetObject("_lstImage.Images")));
         this._lstImage.Location = new System.Drawing.Point(0, 0);
         this._lstImage.Name = "_lstImage";
         this._lstImage.Size = new System.Drawing.Size(192, 392);
         this._lstImage.TabIndex = 0;
         // 
         // _imgEditor
         // 
         this._imgEditor.Dock = System.Windows.Forms.DockStyle.Fill;
         this._imgEditor.Image = null;
         this._imgEditor.Location = new System.Drawing.Point(0, 0);
         this._imgEditor.Name = "_imgEditor";
         this._imgEditor.Size = new System.Drawing.Size(518, 392);
         this._imgEditor.TabIndex = 0;
         // 
         // ScanDialog
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(714, 442);
         this.Controls.Add(this._splitContainer);
         this.Controls.Add(this.TopRebar1);
         this.Name = "ScanDialog";
         this.Text = "ScanDialog";
         ((System.ComponentModel.ISupportInitialize)(this._commandManager)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this._menu)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this._toolbar)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
         this.TopRebar1.ResumeLayout(false);
         this._splitContainer.Panel1.ResumeLayout(false);
         this._splitContainer.Panel2.ResumeLayout(false);
         this._splitContainer.ResumeLayout(false);
         this.ResumeLayout(false);

        }

        #endregion

        private Janus.Windows.UI.CommandBars.UICommandManager _commandManager;
        private Janus.Windows.UI.CommandBars.UICommand _cmdImage;
        private Janus.Windows.UI.CommandBars.UICommand _cmdSettings;
        private Janus.Windows.UI.CommandBars.UICommand _cmdOpenFile;
        private Janus.Windows.UI.CommandBars.UICommand _cmdSelectSource;
        private Janus.Windows.UI.CommandBars.UICommand _cmdAcquire;
        private Janus.Windows.UI.CommandBars.UICommand _cmdAdfAquire;
        private Janus.Windows.UI.CommandBars.UICommand _cmdShowUI;
        private Janus.Windows.UI.CommandBars.UICommand _cmdNativeTransfer;
        private Janus.Windows.UI.CommandBars.UICommand _cmdFileTransfer;
        private Janus.Windows.UI.CommandBars.UICommand _cmdMemTransfer;
        private Janus.Windows.UI.CommandBars.UICommandBar _menu;
        private Janus.Windows.UI.CommandBars.UICommand Image1;
        private Janus.Windows.UI.CommandBars.UICommand Settings1;
        private Janus.Windows.UI.CommandBars.UICommandBar _toolbar;
        private Janus.Windows.UI.CommandBars.UICommand OpenFile2;
        private Janus.Windows.UI.CommandBars.UICommand Separator2;
        private Janus.Windows.UI.CommandBars.UICommand Acquire2;
        private Janus.Windows.UI.CommandBars.UICommand AfdAquire2;
        private Janus.Windows.UI.CommandBars.UICommand OpenFile1;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;
        private Janus.Windows.UI.CommandBars.UICommand SelectSource1;
        private Janus.Windows.UI.CommandBars.UICommand Acquire1;
        private Janus.Windows.UI.CommandBars.UICommand AfdAquire1;
        private Janus.Windows.UI.CommandBars.UICommand ShowUI1;
        private Janus.Windows.UI.CommandBars.UICommand NativeTransfer1;
        private Janus.Windows.UI.CommandBars.UICommand FileTransfer1;
        private Janus.Windows.UI.CommandBars.UICommand MemTransfer1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private System.Windows.Forms.SplitContainer _splitContainer;
        private MinoTia.Imaging.ListImageView _lstImage;
        private MinoTia.Imaging.ImageEditor _imgEditor;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
    }
}

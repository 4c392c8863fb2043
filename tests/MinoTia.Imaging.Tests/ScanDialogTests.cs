/*
 * Drives ScanDialog's menus and toolbar against the page files named in TWAIN_PAGES and checks the
 * pages that reach its Images list. The variable is set in the constructor before the dialog is
 * built, and a test may change it before a later scan. Scanning finishes through the message loop,
 * so Scan pumps messages until the expected page count is reached. Every page has colored corners,
 * which lets AssertPage catch output that is flipped, mirrored or has red and blue swapped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Xunit;

namespace MinoTia.Imaging.Tests
{
    public class ScanDialogTests : IDisposable
    {
        private readonly ScanDialog _dlg;

        public ScanDialogTests()
        {
            // Two pages, 101×40 then 50×30, joined by a colon.
            Environment.SetEnvironmentVariable("TWAIN_PAGES", PageFile(101, 40) + ":" + PageFile(50, 30));
            _dlg = new ScanDialog();
            _dlg.Show();
        }

        public void Dispose()
        {
            _dlg.Dispose();
        }

        /// <summary>
        /// A 24-bit page, white, with red, green and blue corners to show its orientation.
        /// </summary>
        private static string PageFile(int width, int height)
        {
            // The size is part of the file name, so pages of different sizes do not overwrite each
            // other in the temp folder.
            string path = Path.Combine(Path.GetTempPath(), "page" + width + "x" + height + ".bmp");
            // At 24 bits a 101-wide row is 303 bytes padded to 304, and a 50-wide row is 150
            // padded to 152, so both files carry row padding a reader has to skip.
            using (Bitmap page = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(page))
                    g.Clear(Color.White);
                // Red top left, lime top right, blue bottom right and white bottom left: any flip,
                // mirror or red-blue swap changes at least one corner.
                page.SetPixel(0, 0, Color.Red);
                page.SetPixel(width - 1, 0, Color.Lime);
                page.SetPixel(width - 1, height - 1, Color.Blue);
                page.Save(path, ImageFormat.Bmp);
            }
            return path;
        }

        private static void AssertPage(Image image, int width, int height)
        {
            Bitmap page = (Bitmap)image;
            Assert.Equal(new Size(width, height), page.Size);
            Assert.Equal(Color.Red.ToArgb(), page.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.Lime.ToArgb(), page.GetPixel(width - 1, 0).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(width - 1, height - 1).ToArgb());
            Assert.Equal(Color.White.ToArgb(), page.GetPixel(0, height - 1).ToArgb());
        }

        private ToolStripMenuItem Entry(string menu, string text)
        {
            // Menu texts include their & mnemonic, as in "&Settings".
            ToolStripMenuItem top = (ToolStripMenuItem)Ui.Item(Ui.Field<UICommandBar>(_dlg, "_menu").Items, menu);
            return (ToolStripMenuItem)Ui.Item(top.DropDownItems, text);
        }

        private void Scan(string button, int pages)
        {
            Ui.Item(Ui.Field<UICommandBar>(_dlg, "_toolbar").Items, button).PerformClick();
            // Waits both for the page count and for the dialog to be enabled, up to Pump's ten
            // seconds; the assert fails if that is not reached in time.
            Assert.True(Ui.Pump(() => _dlg.Images.Count == pages && _dlg.Enabled));
        }

        [Fact]
        public void SettingsMenu_ShowsAndChangesTheChoices()
        {
            ToolStripMenuItem showUi = Entry("&Settings", "Show Scanner Interface");
            ToolStripMenuItem native = Entry("&Settings", "Native Memory Transfer");
            ToolStripMenuItem memory = Entry("&Settings", "Buffered Memory Transfer");
            // Defaults: the scanner interface is shown and buffered memory transfer is chosen.
            Assert.True(showUi.Checked);
            Assert.True(memory.Checked);

            showUi.PerformClick();
            native.PerformClick();

            Assert.False(Ui.Field<bool>(_dlg, "_showUi"));
            Assert.False(showUi.Checked);
            Assert.True(native.Checked);
            // The transfer modes exclude each other: choosing native unchecks buffered.
            Assert.False(memory.Checked);
        }

        [Theory]
        [InlineData("Native Memory Transfer")]
        [InlineData("Filer Transfer")]
        [InlineData("Buffered Memory Transfer")]
        public void AcquireAndFeederAcquire_AddTheScannedPages(string transfer)
        {
            Entry("&Settings", transfer).PerformClick();

            // Acquire adds one page, the first file; the feeder acquire adds both files in order,
            // making three.
            Scan("Acquire", 1);
            Scan("Automatic Feeder Acquire", 3);

            AssertPage(_dlg.Images[0], 101, 40);
            AssertPage(_dlg.Images[1], 101, 40);
            AssertPage(_dlg.Images[2], 50, 30);
        }

        [Fact]
        public void Acquire_WithNoPaper_RestartsTwainAndScansLater()
        {
            Environment.SetEnvironmentVariable("TWAIN_PAGES", "");
            // With the variable empty no page is expected; the later Acquire must pick up the new
            // value.
            Scan("Acquire", 0);

            Environment.SetEnvironmentVariable("TWAIN_PAGES", PageFile(50, 30));
            Scan("Acquire", 1);
            AssertPage(_dlg.Images[0], 50, 30);
        }

        [Fact]
        public void EditingTheSelectedPage_StoresItInTheList()
        {
            ListImageView list = Ui.Field<ListImageView>(_dlg, "_lstImage");
            list.Add(Ui.Page(4, 4, Color.White));
            Ui.Field<ListBox>(list, "_lstBox").SelectedIndex = 0;
            ImageEditor editor = Ui.Field<ImageEditor>(_dlg, "_imgEditor");
            // Selecting the list entry loads that same image into the editor.
            Assert.Same(_dlg.Images[0], editor.Image);

            Ui.Item(Ui.Field<ToolStrip>(editor, "_toolBar").Items, "Negative").PerformClick();

            // After the filter the list holds the editor's new image in place of the old page, and
            // white has become black.
            Assert.Same(editor.Image, _dlg.Images[0]);
            Assert.Equal(Color.Black.ToArgb(), ((Bitmap)_dlg.Images[0]).GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void FromFile_GivesEachPageOfATiff()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pages.tif");

            // FromFile is private; pages.tif is expected in the test output folder and to hold
            // three pages.
            List<Image> pages = (List<Image>)Ui.Call(_dlg, "FromFile", path);

            // The sizes and the bottom-right colors identify each page and check their order.
            Assert.Equal(new[] { new Size(6, 4), new Size(3, 5), new Size(4, 2) }, pages.ConvertAll(page => page.Size));
            Assert.Equal(new[] { Color.FromArgb(200, 30, 30).ToArgb(), Color.FromArgb(30, 30, 200).ToArgb(), Color.FromArgb(30, 160, 30).ToArgb() },
                pages.ConvertAll(page => ((Bitmap)page).GetPixel(page.Width - 1, page.Height - 1).ToArgb()));
            // The pages are scanned at 200 dpi; at another resolution Windows draws them scaled.
            Assert.All(pages, page => Assert.Equal(new SizeF(200, 200), new SizeF(page.HorizontalResolution, page.VerticalResolution)));
        }

        [Fact]
        public void SelectSource_ThenAcquire_ScansThePage()
        {
            // Select Source comes first; the following Acquire still delivers the first page file.
            Entry("&Image", "Select Source").PerformClick();

            Scan("Acquire", 1);
            AssertPage(_dlg.Images[0], 101, 40);
        }
    }
}

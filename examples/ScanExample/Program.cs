/*
 * Console front end: after the modal dialog closes, the page list is read while the dialog still
 * exists, and the TIFF is built in memory by TiffUtil and written in one call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MinoTia.Imaging;

namespace ScanExample
{
    /// <summary>
    /// Shows ScanDialog; when it closes, prints its pages and, given a path, saves them as one TIFF.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the thread that shows dialogs.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            List<Image> pages;
            using (ScanDialog dialog = new ScanDialog())
            {
                dialog.ShowDialog();
                pages = dialog.Images;
                Console.WriteLine("{0} pages", pages.Count);
                for (int i = 0; i < pages.Count; i++)
                    Console.WriteLine("page {0}: {1} x {2}", i + 1, pages[i].Width, pages[i].Height);
                // Without a path only the report is printed; with zero pages nothing is written
                // even when a path is given.
                if (args.Length > 0 && pages.Count > 0)
                {
                    // File.WriteAllBytes replaces any existing file at that path.
                    using (MemoryStream tiff = TiffUtil.MakeMultiTiff(pages))
                        File.WriteAllBytes(args[0], tiff.ToArray());
                    Console.WriteLine("saved {0}", args[0]);
                }
            }
        }
    }
}

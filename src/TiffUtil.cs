/*
 * Combines images into one multi-page, LZW-compressed TIFF in memory. The first image is saved
 * with the MultiFrame flag, and each later image is appended as a page through SaveAdd on that
 * first image. A final Flush finishes the file.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
namespace MinoTia.Imaging
{
    public sealed class TiffUtil
    {
        public static MemoryStream MakeMultiTiff(List<Image> imgs)
        {
            MemoryStream ms = new MemoryStream();

            // The list must hold at least one image; an empty list throws here.
            Image first = imgs[0];

            System.Drawing.Imaging.Encoder encoder = System.Drawing.Imaging.Encoder.SaveFlag;

            ImageCodecInfo info = null;
            // If no encoder reports image/tiff, info stays null.
            foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
                if (ici.MimeType == "image/tiff")
                {
                    info = ici;
                    break;
                }

            EncoderParameters ep = new EncoderParameters(2);
            ep.Param[0] = new EncoderParameter(encoder, (long)EncoderValue.MultiFrame);
            ep.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionLZW);

            first.Save(ms, info, ep);

            // The same parameter set is reused, with only the save flag swapped for each stage.
            ep.Param[0] = new EncoderParameter(encoder, (long)EncoderValue.FrameDimensionPage);
            for (int i = 1; i < imgs.Count; i++)
                first.SaveAdd(imgs[i], ep);

            // Flush closes the multi-frame file; without it the TIFF in the stream is left
            // incomplete.
            ep.Param[0] = new EncoderParameter(encoder, (long)EncoderValue.Flush);
            first.SaveAdd(ep);

            return ms;
        }
    }
}

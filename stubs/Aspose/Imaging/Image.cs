// Stand-in for Aspose.Imaging: images read for their size (PNG, JPEG, GIF, BMP, WebP through
// SkiaSharp; TIFF from its header) and written into a PDF page through the Aspose.Pdf stand-in.
// TIFF pixels are not decoded: a TIFF's page carries a note instead of the picture.
using Aspose.Imaging.FileFormats.Tiff;
using Aspose.Imaging.ImageOptions;
using SkiaSharp;

namespace Aspose.Imaging
{
    public class Image : IDisposable
    {
        internal byte[] Data { get; }
        public int Width { get; }
        public int Height { get; }

        internal Image(byte[] data, int width, int height)
        {
            Data = data;
            Width = width;
            Height = height;
        }

        public static Image Load(Stream stream)
        {
            ArgumentNullException.ThrowIfNull(stream);
            using var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            var data = buffer.ToArray();
            if (TiffImage.TryRead(data, out var tiff)) return tiff;
            using var codec = SKCodec.Create(new MemoryStream(data)) ?? throw new ArgumentException("The stream holds no image format that can be read.", nameof(stream));
            return new Image(data, codec.Info.Width, codec.Info.Height);
        }

        /// <summary>A one-page PDF, the page the image's size at its resolution (96 dpi when none is given).</summary>
        public void Save(Stream stream, PdfOptions options)
        {
            var (dpiX, dpiY) = options?.ResolutionSettings is { } r && r.HorizontalResolution > 0 && r.VerticalResolution > 0
                ? (r.HorizontalResolution, r.VerticalResolution)
                : (96d, 96d);
            using var pdf = new Aspose.Pdf.Document();
            pdf.PageInfo.Width = Width * 72 / dpiX;
            pdf.PageInfo.Height = Height * 72 / dpiY;
            var page = pdf.Pages.Add();
            page.PageInfo.Margin = new Aspose.Pdf.MarginInfo(0, 0, 0, 0);
            if (this is TiffImage)
            {
                page.PageInfo.Margin = new Aspose.Pdf.MarginInfo(10, 10, 10, 10);
                page.Paragraphs.Add(new Aspose.Pdf.Text.TextFragment($"TIFF image {Width} x {Height} px (not rendered by this stand-in)"));
            }
            else
            {
                page.Paragraphs.Add(new Aspose.Pdf.Image { ImageStream = new MemoryStream(Data), FixWidth = pdf.PageInfo.Width, FixHeight = pdf.PageInfo.Height });
            }

            pdf.Save(stream);
        }

        /// <summary>
        /// Does nothing in this stub, whereas the Image of Aspose.Imaging releases its resources on
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace Aspose.Imaging.ImageOptions
{
    public class ResolutionSetting
    {
        public double HorizontalResolution { get; }
        public double VerticalResolution { get; }

        public ResolutionSetting(double horizontalResolution, double verticalResolution)
        {
            HorizontalResolution = horizontalResolution;
            VerticalResolution = verticalResolution;
        }
    }

    /// <summary>
    /// The resolution is the only setting in this stub; the PdfOptions of Aspose.Imaging has
    /// further PDF settings.
    /// </summary>
    public class PdfOptions
    {
        public ResolutionSetting ResolutionSettings { get; set; }
    }
}

namespace Aspose.Imaging.FileFormats.Tiff
{
    /// <summary>A TIFF image: size and resolution from the first image directory.</summary>
    public class TiffImage : Image
    {
        public double HorizontalResolution { get; }
        public double VerticalResolution { get; }

        private TiffImage(byte[] data, int width, int height, double dpiX, double dpiY) : base(data, width, height)
        {
            HorizontalResolution = dpiX;
            VerticalResolution = dpiY;
        }

        /// <summary>
        /// Only the first image directory is read, so the later pages of a multi-page TIFF are not
        /// seen; the TiffImage of Aspose.Imaging gives every page as a frame.
        /// </summary>
        internal static bool TryRead(byte[] data, out TiffImage image)
        {
            image = null;
            if (data.Length < 8) return false;
            var little = data[0] == 'I' && data[1] == 'I';
            if (!little && !(data[0] == 'M' && data[1] == 'M')) return false;
            int U16(int at) => little ? data[at] | data[at + 1] << 8 : data[at] << 8 | data[at + 1];
            long U32(int at) => little
                ? (uint)(data[at] | data[at + 1] << 8 | data[at + 2] << 16 | data[at + 3] << 24)
                : (uint)(data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3]);
            if (U16(2) != 42) return false;
            var ifd = (int)U32(4);
            if (ifd <= 0 || ifd + 2 > data.Length) return false;
            int width = 0, height = 0, unit = 2;
            double dpiX = 72, dpiY = 72;
            var count = U16(ifd);
            for (var i = 0; i < count && ifd + 2 + i * 12 + 12 <= data.Length; i++)
            {
                var entry = ifd + 2 + i * 12;
                var tag = U16(entry);
                var type = U16(entry + 2);
                var value = type == 3 ? U16(entry + 8) : U32(entry + 8);
                double Rational()
                {
                    var at = (int)U32(entry + 8);
                    if (at + 8 > data.Length) return 0;
                    var denominator = U32(at + 4);
                    return denominator == 0 ? 0 : (double)U32(at) / denominator;
                }

                switch (tag)
                {
                    case 256: width = (int)value; break;
                    case 257: height = (int)value; break;
                    case 282: dpiX = Rational(); break;
                    case 283: dpiY = Rational(); break;
                    case 296: unit = (int)value; break;
                }
            }

            if (unit == 3)
            {
                dpiX *= 2.54;
                dpiY *= 2.54;
            }

            image = new TiffImage(data, width, height, dpiX > 0 ? dpiX : 72, dpiY > 0 ? dpiY : 72);
            return width > 0 && height > 0;
        }
    }
}

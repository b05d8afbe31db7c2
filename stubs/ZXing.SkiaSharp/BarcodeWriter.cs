// Stand-in for ZXing.Net.Bindings.SkiaSharp (not served by NuGet here): a ZXing.Net barcode writer
// that renders the encoded matrix into an SKBitmap (black modules on white).
using SkiaSharp;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing.SkiaSharp;

public class BarcodeWriter : BarcodeWriter<SKBitmap>
{
    public BarcodeWriter()
    {
        Renderer = new SKBitmapRenderer();
    }
}

public class SKBitmapRenderer : IBarcodeRenderer<SKBitmap>
{
    public SKColor Foreground { get; set; } = SKColors.Black;
    public SKColor Background { get; set; } = SKColors.White;

    public SKBitmap Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

    public SKBitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
    {
        var bitmap = new SKBitmap(matrix.Width, matrix.Height, SKColorType.Rgba8888, SKAlphaType.Premul);
        for (var y = 0; y < matrix.Height; y++)
        {
            for (var x = 0; x < matrix.Width; x++)
            {
                bitmap.SetPixel(x, y, matrix[x, y] ? Foreground : Background);
            }
        }

        return bitmap;
    }
}

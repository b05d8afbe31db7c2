/*
 * Builds PDF page stamps: a Code 128 barcode image and a signature line with the current user's
 * last name and initials. FillWithBarcodeStamp reads the page's normalized parameters and picks a
 * stamp size and positions for portrait or landscape. It then asks IBarcodeService for a PNG
 * stream and adds the text stamp, followed by the image stamp, to the page. SkiaBarcodeService
 * draws with ZXing and SkiaSharp on a white surface and rotates the picture by 270 degrees unless
 * it is for landscape. It encodes the result as PNG and returns a memory stream rewound to its
 * start.
 */
using System.Drawing;
using SkiaSharp;
using ZXing;
using ZXing.SkiaSharp;

namespace Demands.Printing.Barcodes;

internal sealed class PdfPageStampConstructor : IPdfPageStampConstructor
{
    private readonly Demands.Services.IUserService _userService;
    private readonly IBarcodeService _barcodeService;
    public PdfPageStampConstructor(Demands.Services.IUserService userService, IBarcodeService barcodeService)
    {
        _userService = userService;
        _barcodeService=barcodeService;
    }

    #region IPdfPageStampConstructor
    public void FillWithBarcodeStamp(Aspose.Pdf.Page page, string barcodeText)
    {
        var parameters = page.GetNormalizedPageParameters();
        // Page margins are cleared before any stamp is added.
        page.PageInfo.Margin = new Aspose.Pdf.MarginInfo(0, 0, 0, 0);
        // The portrait size is 30 wide by 140 high, matching the tall, narrow shape of the barcode
        // image after its 270 degree rotation; the signer line then sits at y 140 + 140 = 280.
        Size barcodeSize = new(30, 140);
        Aspose.Pdf.Text.Position barcodePosition = new Aspose.Pdf.Text.Position(10, 10);
        Aspose.Pdf.Text.Position signerPosition = new Aspose.Pdf.Text.Position(18, barcodeSize.Height + 140);

        // In landscape the size swaps to 140 by 30. The barcode goes 40 below the top, so a page
        // height of 595 gives y 555. The signer line goes 200 left of the right edge and 20 below
        // the top.
        if(parameters.IsRenderedAsLandscape)
        {
            (barcodeSize.Width, barcodeSize.Height)=(barcodeSize.Height, barcodeSize.Width);
            barcodePosition = new Aspose.Pdf.Text.Position(15, parameters.Height - barcodeSize.Height - 10);
            signerPosition = new Aspose.Pdf.Text.Position(parameters.Width - 200, parameters.Height - 20);
        }

        var barcodeStamp = this.CreateBarcodeStamp(barcodeText, parameters, barcodePosition, barcodeSize);
        var signerStamp = this.CreateSignerStamp(parameters, signerPosition);

        // The signer stamp is added before the barcode stamp.
        page.AddStamp(signerStamp);
        page.AddStamp(barcodeStamp);
    }
    #endregion IPdfPageStampConstructor

    #region Private
    private Aspose.Pdf.ImageStamp CreateBarcodeStamp(string text, NormalizedParameters parameters, Aspose.Pdf.Text.Position position, Size size)
    {
        // The same landscape flag goes to the image service, so the image is rotated only for
        // portrait, in step with the size chosen by the caller.
        var barcodeImageStream = _barcodeService.GenerateBarcodeImage(text, parameters.IsRenderedAsLandscape);
        var stamp = new Aspose.Pdf.ImageStamp(barcodeImageStream)
        {
            Height = size.Height,
            Width = size.Width
        };
        stamp.XIndent = position.XIndent;
        stamp.YIndent = position.YIndent;
        // The rotation is already drawn into the image, so the stamp itself is not turned.
        stamp.Rotate = Aspose.Pdf.Rotation.None;
        return stamp;
    }
    private Aspose.Pdf.TextStamp CreateSignerStamp(NormalizedParameters parameters, Aspose.Pdf.Text.Position position)
    {
        // When User is null the whole chain yields null, which concatenation turns into an empty
        // string, leaving the text ending in "//".
        var stampText = "_____________________ /"+ _userService.User?.Employee!.GetLastNameWithInitials()+"/";
        var stamp = new Aspose.Pdf.TextStamp(stampText)
        {
           TextState = {FontSize=9}
        };
        // The text follows the page's ParallelRotation, so it lines up with the rotated barcode.
        stamp.Rotate = parameters.ParallelRotation;
        stamp.XIndent = position.XIndent;
        stamp.YIndent = position.YIndent;
        return stamp;
    }
    #endregion Private
}

internal sealed class SkiaBarcodeService : IBarcodeService
{
    /// <summary>
    /// Draws plain text on a 360 by 80 canvas with its baseline at y 40 and x 0, so text wider than
    /// 360 pixels is cut off; it then uses the same rotate and encode steps as the barcode.
    /// </summary>
    public Stream GenerateTextImage(string text,bool isLandscapeOrientation = false)
    {
        var imageInfo = new SKImageInfo(360, 80);
        using (var surface = SKSurface.Create(imageInfo))
        {
            using (var paint = new SKPaint())
            {
                paint.Color = SKColors.Black; // Цвет текста
                paint.TextSize = 20; // Размер текста
                paint.IsAntialias = true; // Антиалиасинг
                paint.Typeface = SKTypeface.FromFamilyName("Times New Roman"); // Использование шрифта Times New Roman

                surface.Canvas.Clear(SKColors.White); // Очистка холста белым цветом
                surface.Canvas.DrawText(text, new SKPoint(0, imageInfo.Height / 2f), paint);

                using (var image = surface.Snapshot())
                using (var rotatedImage = RotateImage(image, isLandscapeOrientation ? 0 : 270))
                using (var data = rotatedImage.Encode(SKEncodedImageFormat.Png, 100))
                {
                    // The stream is returned undisposed and belongs to the caller; it is rewound
                    // so readers start at byte 0.
                    var memunf = new MemoryStream();
                    data.SaveTo(memunf);
                    memunf.Seek(0, SeekOrigin.Begin);
                    return memunf;
                }
            }
        }
    }

    public Stream GenerateBarcodeImage(string barcodeText, bool isLandscapeOrientation = false)
    {
        var writer = new BarcodeWriter();
        writer.Format = BarcodeFormat.CODE_128;
        // PureBarcode leaves out ZXing's own caption, and the text is drawn by hand below the bars
        // instead.
        writer.Options = new ZXing.Common.EncodingOptions
        {
            PureBarcode = true,
            Height = 60,
            Width = 600,
            Margin = 0
        };

        using (var barcodeBitmap = writer.Write(barcodeText))
        {
            // The 600 by 120 surface holds the 60-high bars at the top and the caption below them.
            using (var surface = SKSurface.Create(new SKImageInfo(600, 120)))
            {
                using (var paint = new SKPaint())
                {
                    paint.Color = SKColors.Black; // Цвет текста
                    paint.TextSize = 36; // Размер текста
                    paint.IsAntialias = true; // Антиалиасинг
                    paint.Typeface = SKTypeface.FromFamilyName("Times New Roman"); // Использование шрифта Times New Roman
                    paint.FakeBoldText = true; // Жирный текст

                    surface.Canvas.Clear(SKColors.White); // Очистка холста белым цветом
                    surface.Canvas.DrawBitmap(barcodeBitmap, new SKPoint(0, 0)); // Отрисовка штриха-кода
                    
                    // Отрисовка текста под штрихом-кодом
                    surface.Canvas.DrawText(barcodeText, new SKPoint(barcodeBitmap.Width - barcodeText.Length*23, barcodeBitmap.Height + 30), paint);

                    using (var image = surface.Snapshot())
                    using (var rotatedImage = RotateImage(image, isLandscapeOrientation ? 0 : 270))
                    using (var data = rotatedImage.Encode(SKEncodedImageFormat.Png, 100))
                    {
                        var memunf = new MemoryStream();
                        data.SaveTo(memunf);
                        memunf.Seek(0, SeekOrigin.Begin);
                        return memunf;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Turns an image by a right angle into a new bitmap with width and height swapped; angle 0
    /// returns the same instance without copying.
    /// </summary>
    private static SKImage RotateImage(SKImage image, int angle)
    {
        if(angle==0) return image;
        using (var originalBitmap = SKBitmap.FromImage(image))
        {
            var rotatedBitmap = new SKBitmap(originalBitmap.Height, originalBitmap.Width, false);
            using (var canvas = new SKCanvas(rotatedBitmap))
            {
                // The canvas is filled white, so any part the image does not cover stays white.
                canvas.Clear(SKColors.White);
                // The canvas is moved to the new centre, rotated, then moved back by half the
                // original size, so the original's centre lands on the new centre: 600 by 120
                // becomes 120 by 600, centred at (60, 300).
                canvas.Translate(originalBitmap.Height / 2f, originalBitmap.Width / 2f);
                canvas.RotateDegrees(angle);
                canvas.Translate(-originalBitmap.Width / 2f, -originalBitmap.Height / 2f);
                canvas.DrawBitmap(originalBitmap, new SKPoint(0, 0));
                return SKImage.FromBitmap(rotatedBitmap);
            }
        }
    }

}
internal interface IPdfPageStampConstructor
{
    /// <summary>
    /// Adds the stamps directly to the given page.
    /// </summary>
    void FillWithBarcodeStamp(Aspose.Pdf.Page outPage, string barcodeText);
}
internal interface IBarcodeService
{
    Stream GenerateTextImage(string text, bool isLandscapeOrientation = false);
    Stream GenerateBarcodeImage(string barCodeText, bool isLandscapeOrientation = false);
}

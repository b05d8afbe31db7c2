/*
 * Stamps a repeating text watermark onto each page of a PDF and returns the result as a new
 * stream. For each page, the text state is sized from the page rectangle and CreatePatternState
 * builds a fixed grid of offsets. The stamp factory then gives one set of stamps per grid cell,
 * which MoveStamp shifts into place. The stamping and the save run on a pool thread under
 * ExecuteSafely, which bounds the work by the configured timeout.
 */
using System.IO;
using Aspose.Pdf;
using Demands.Core;
using Demands.Services.Templates;
using WatermarkText = Demands.Services.Templates.WatermarkText;

namespace Demands.Printing.Watermarks;

internal class WatermarkOverlayService : IWatermarkOverlayService
{
    private readonly WatermarkTextStateFactory _textStateFactory;
    private readonly WatermarkStampFactory _watermarkStampFactory;
    private readonly DemandsConfiguration _config;

    public async Task<Stream> OverlayWatermarkAsync(Stream pdfStream, WatermarkText text, CancellationToken ct)
    {
        // Disposed by the overlay action itself, which may outlive this call after a timeout.
        Document pdf = new Document(pdfStream);
        // The caller owns the returned stream; Save leaves its position at the end, so it is
        // rewound before it is returned.
        MemoryStream outputPdf = new MemoryStream();
        await ExecuteSafely(() =>
        {
            try
            {
                foreach (Page page in pdf.Pages)
                {
                    CreateWatermarkPatternStamps(page, text)
                        .ForEach(x => page.AddStamp(x));
                }
                pdf.Save(outputPdf);
            }
            finally
            {
                pdf.Dispose();
            }
        }, ct);
        outputPdf.Seek(0, SeekOrigin.Begin);
        return outputPdf;
    }

    private async Task ExecuteSafely(Action action, CancellationToken ct)
    {
        Task overlayTask = Task.Run(action, ct);
        // WaitAsync throws TimeoutException when time runs out; the task may keep running.
        try
        {
            // FileConversionTimeout is read as milliseconds, so 30000 gives a 30-second limit.
            // Only TimeoutException is translated; cancellation through ct and exceptions thrown
            // by the action pass through unchanged.
            await overlayTask.WaitAsync(TimeSpan.FromMilliseconds(_config.FileConversionTimeout), ct);
        }
        catch (TimeoutException)
        {
            throw new FileConversionException($"File watermark timeout exceeds ({_config.FileConversionTimeout} ms)", _config.FileConversionTimeout);
        }
    }

    private IReadOnlyCollection<TextStamp> CreateWatermarkPatternStamps(Aspose.Pdf.Page page, WatermarkText text)
    {
        // Computed per page, so pages of different sizes in one document each get their own text
        // state.
        var textState = _textStateFactory.Create(text, page.Rect);
        var patternState = CreatePatternState(page.Rect);
        var stamps = new List<TextStamp>();
        foreach (var yOffset in patternState.YOffsets)
        {
            foreach (var xOffset in patternState.XOffsets)
            {
                // Called once per grid cell, giving 4 × 3 = 12 sets of stamps per page, each
                // shifted separately.
                IReadOnlyCollection<TextStamp> watermarkStamps = _watermarkStampFactory.Create(textState, text);
                watermarkStamps.ForEach(x =>
                {
                    if(xOffset != null && yOffset != null)
                        MoveStamp(x, xOffset, yOffset);
                });
                stamps.AddRange(watermarkStamps);
            }
        }
        return stamps;
    }

    /// <summary>
    /// Margins are added to rather than replaced, so margins set by the stamp factory are kept and
    /// the grid offset sits on top.
    /// </summary>
    private static void MoveStamp(TextStamp stamp, WatermarkPatternState.XOffset xOffset, WatermarkPatternState.YOffset yOffset)
    {
        stamp.TopMargin += yOffset.TopMargin;
        stamp.BottomMargin += yOffset.BottomMargin;
        stamp.LeftMargin += xOffset.LeftMargin;
        stamp.RightMargin += xOffset.RightMargin;
    }

    /// <summary>
    /// Расчёт отступов
    /// </summary>
    private static WatermarkPatternState CreatePatternState(Rectangle rect)
    {
        // For a 600 × 800 page, yOffset is 600, yOffset1 is 200 and xOffset is 300. Each YOffset
        // puts one of these into a single vertical margin. The XOffsets give half the width on one
        // side, none, or half on the other.
        var yOffset = rect.Height * 3 / 4d;
        var yOffset1 = rect.Height / 4d;
        var xOffset = rect.Width / 2d;
        return new WatermarkPatternState
        {
            YOffsets =
            [
                new WatermarkPatternState.YOffset(0, yOffset),
                new WatermarkPatternState.YOffset(0, yOffset1),
                new WatermarkPatternState.YOffset(yOffset, 0),
                new WatermarkPatternState.YOffset(yOffset1, 0)
            ],
            XOffsets =
            [
                new WatermarkPatternState.XOffset(xOffset, 0),
                new WatermarkPatternState.XOffset(0, 0),
                new WatermarkPatternState.XOffset(0, xOffset)
            ]
        };
    }

    public WatermarkOverlayService(
        WatermarkTextStateFactory textStateFactory,
        WatermarkStampFactory watermarkStampFactory,
        DemandsConfiguration config)
    {
        _textStateFactory = textStateFactory;
        _watermarkStampFactory = watermarkStampFactory;
        _config = config;
    }
}

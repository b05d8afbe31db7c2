/*
 * Chooses a font size so the three watermark lines fit diagonally across a rectangle at the
 * configured angle. It starts at 80 pt and scales the size so that the widest of all lines fills
 * the diagonal. Next, it adjusts the size repeatedly until the first and third lines, which are
 * shifted sideways, also fit. Finally it caps the result at MaxPt. Both fitting steps change the
 * same TextState in order.
 */
using Aspose.Pdf;
using Aspose.Pdf.Text;
using Demands.Services.Templates;
using TextState = Aspose.Pdf.Text.TextState;

namespace Demands.Printing.Watermarks;

internal class WatermarkTextStateFactory(WatermarkOverlayConfiguration config)
{
    private readonly WatermarkOverlayConfiguration _config = config;

    public TextState Create(WatermarkText watermarkText, Rectangle rectangle)
    {
        var textState = new TextState(_config.FontFamily)
        {
            FontSize = 80.0f,
            FontStyle = _config.FontStyle,
        };

        this.FitFontSizeToSecondLine(textState, watermarkText, rectangle);
        this.FitFontSizeToEdgeLines(textState, watermarkText, rectangle);

        if (textState.FontSize > _config.MaxPt)
        {
            textState.FontSize = _config.MaxPt;
        }

        return textState;
    }

    private void FitFontSizeToSecondLine(TextState textState, WatermarkText watermarkText, Rectangle rectangle)
    {
        // The available length is width / cos(angle) minus half the font height times tan(angle),
        // in px. For example, width 600 at 45° gives a diagonal of about 848.5.
        var diagonal = rectangle.Width / Math.Cos(Math.PI / 180.0 * _config.Angle);
        var margin = textState.FontSize / 2.0f / _config.PxToPt * Math.Tan(Math.PI / 180.0 * _config.Angle);

        var sizePx = diagonal - margin;

        var sizePt = sizePx * _config.PxToPt;

        // Each ratio is available length over measured width at the current size. The smallest
        // ratio scales the widest line to exactly fill the space.
        var ratio = watermarkText.GetAllLines().Select(x => sizePt / textState.MeasureString(x)).Min();

        textState.FontSize *= (float)ratio;
    }

    private void FitFontSizeToEdgeLines(TextState textState, WatermarkText watermarkText, Rectangle rectangle)
    {
        var multiplier = this.FindEdgeLineMultiplier(textState, watermarkText, rectangle);

        // A multiplier above 1 means the edge lines already fit, so the size from the previous
        // step is kept.
        if (multiplier > 1)
        {
            return;
        }

        var newTextState = new TextState();
        newTextState.ApplyChangesFrom(textState);

        int j = 0;
        double precision = 0.1;

        // Each pass rescales a copy and measures again. On every twelfth pass the tolerance widens
        // by 0.1, so a run that keeps missing stops at a coarser match.
        while (Math.Abs(multiplier - 1) > precision)
        {
            newTextState.FontSize *= multiplier;
            multiplier = this.FindEdgeLineMultiplier(newTextState, watermarkText, rectangle);

            if (j++ > 10)
            {
                precision += 0.1;
                j = 0;
            }
        }

        // The last multiplier is applied once more when the size is copied back to the caller's
        // TextState.
        textState.FontSize = newTextState.FontSize * multiplier;
    }

    private float FindEdgeLineMultiplier(TextState textState, WatermarkText watermarkText, Rectangle rectangle)
    {
        // This is the sideways shift of the edge lines in px. It is subtracted from the width,
        // because those lines sit off the centre.
        var edgeLineOffset = textState.FontSize * (1.0 + _config.LineSpacingFactor) / _config.PxToPt * Math.Sin(Math.PI / 180.0 * _config.Angle);

        var diagonal = (rectangle.Width - edgeLineOffset) / Math.Cos(Math.PI / 180.0 * _config.Angle);
        var margin = textState.FontSize / 2.0f / _config.PxToPt * Math.Tan(Math.PI / 180.0 * _config.Angle);

        var sizePx = diagonal - margin;

        var edgeSizePt = sizePx * _config.PxToPt;

        // When no length is left, the size is halved on this pass instead of being measured.
        if (sizePx < 0.0)
        {
            return 0.5f;
        }

        double multiplier = watermarkText.GetFirstAndThirdLines().Select(x => edgeSizePt / textState.MeasureString(x)).Min();

        // Capping at 1.25 limits how much one pass can enlarge the font.
        if (multiplier > 1.25)
        {
            multiplier = 1.25;
        }

        return (float)multiplier;
    }
}

/*
 * Builds three rotated, centred text stamps, one for each watermark line, sharing the configured
 * angle, opacity and zoom and a copy of the given TextState. The middle line stays centred, and
 * the first and third lines are pushed to opposite sides of it by the same computed offsets.
 */
using Aspose.Pdf;
using Aspose.Pdf.Text;
using Demands.Services.Templates;

namespace Demands.Printing.Watermarks;

internal class WatermarkStampFactory(WatermarkOverlayConfiguration config)
{
    private readonly WatermarkOverlayConfiguration _config = config;

    public IReadOnlyCollection<TextStamp> Create(TextState textState, WatermarkText text)
    {
        // The line pitch, FontSize × (1 + LineSpacingFactor), is projected onto each axis of the
        // rotation, divided by PxToPt and scaled by Zoom. For example, FontSize 40, factor 0.5,
        // Angle 30, PxToPt 0.75 and Zoom 1 give a pitch of 60, an x offset of 60·0.5/0.75 = 40 and
        // a y offset of 60·0.866/0.75 ≈ 69.3.
        var xOffset = textState.FontSize * (1.0 + _config.LineSpacingFactor) * Math.Sin(Math.PI / 180.0 * _config.Angle) / _config.PxToPt * _config.Zoom;
        var yOffset = textState.FontSize * (1.0 + _config.LineSpacingFactor) * Math.Cos(Math.PI / 180.0 * _config.Angle) / _config.PxToPt * _config.Zoom;

        var firstTextStamp = CreateTextStamp(text.FirstLine, textState);
        // The bottom and right margins move the first line one way. The third line gets the
        // matching top and left margins and moves the other way.
        firstTextStamp.BottomMargin = yOffset;
        firstTextStamp.RightMargin = xOffset;

        var secondTextStamp = CreateTextStamp(text.SecondLine, textState);

        var thirdTextStamp = CreateTextStamp(text.ThirdLine, textState);
        thirdTextStamp.TopMargin = yOffset;
        thirdTextStamp.LeftMargin = xOffset;

        return [firstTextStamp, secondTextStamp, thirdTextStamp];
    }

    private TextStamp CreateTextStamp(string? text, TextState state)
    {
        // Text is uppercased, and a null line is passed on as null.
        var textStamp = new TextStamp(text?.ToUpper())
        {
            Draw = true,
            TreatYIndentAsBaseLine = false,
        };

        textStamp.RotateAngle = _config.Angle;
        textStamp.TextAlignment = HorizontalAlignment.Center;
        textStamp.HorizontalAlignment = HorizontalAlignment.Center;
        textStamp.VerticalAlignment = VerticalAlignment.Center;
        textStamp.Opacity = _config.Opacity;
        textStamp.OutlineOpacity = _config.Opacity;
        textStamp.Zoom = _config.Zoom;
        textStamp.TextState.ApplyChangesFrom(state);
        return textStamp;
    }
}

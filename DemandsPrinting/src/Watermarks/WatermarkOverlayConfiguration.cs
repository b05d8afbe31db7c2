using Aspose.Pdf.Text;

namespace Demands.Printing.Watermarks;

/// <summary>
/// Default layout values for the watermark; all of them except PxToPt can be overridden at
/// initialisation.
/// </summary>
public class WatermarkOverlayConfiguration
{
    /// <summary>
    /// Угол наклона
    /// </summary>
    public double Angle { get; init; } = 50;

    /// <summary>
    /// Лимит по размеру шрифта
    /// </summary>
    public float MaxPt { get; init; } = 1500;

    /// <summary>
    /// Непрозрачность
    /// </summary>
    public double Opacity { get; init; } = .1;

    /// <summary>
    /// Коэффициент перевода пикселов в пункты
    /// </summary>
    public readonly float PxToPt = 0.75f;

    public string FontFamily { get; init; } = "Arial";
    public FontStyles FontStyle { get; init; } = FontStyles.Bold;

    /// <summary>
    /// Коэффициент отступа для элементов шаблона
    /// </summary>
    public double LineSpacingFactor { get; init; } = 1.5d;

    /// <summary>
    /// Слишком большие размеры шрифта плохо работают при низких значениях масштабирования(и наоборот)
    /// </summary>
    public double Zoom { get; init; } = .25;
}

/*
 * Holds a badge's text and palette color for the mobile client; these can only be set through the
 * constructor, where the color defaults to Neutral.
 */
namespace Demands.Mobile.DTO;

public class BadgeMobileDTO : MobileDTO
{
    /// <summary>
    /// Текст бэйджа
    /// </summary>
    public string Text { get; private set; }

    /// <summary>
    /// Цвет бэйджа
    /// </summary>
    public PaletteColorVariant ColorVariant { get; private set; }

    public BadgeMobileDTO() 
    {
    }

    public BadgeMobileDTO(string text, PaletteColorVariant colorVariant = PaletteColorVariant.Neutral)
    {
        Text = text;
        ColorVariant = colorVariant;
    }
}

/*
 * Colour variants numbered 0 to 10 in declared order, from Primary to Error.
 */
namespace Demands.Mobile.DTO
{
    public enum PaletteColorVariant
    {
        Primary,
        Secondary,
        Neutral,
        Success,
        Warning,
        Danger,
        Primary800,
        Blue800,
        Gray800,
        Red800,
        Error
    }
}

namespace Demands.Tablet.DTO
{
    /// <summary>
    /// DTO для планшетов
    /// </summary>
    public abstract class TabletDTO
    {
    }
}

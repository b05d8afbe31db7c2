namespace Demands.Common;

/// <summary>
/// The clock the program reads; local time, like <see cref="DateTime.Now"/>.
/// </summary>
public static class SystemTime
{
    public static DateTime Now => DateTime.Now;

    public static DateTime Today => DateTime.Today;
}

namespace Demands.Common;

public static class EnumUtils
{
    /// <summary>Every value of the enum, in declaration order.</summary>
    public static IReadOnlyList<T> GetAll<T>() where T : struct, Enum => Enum.GetValues<T>();
}

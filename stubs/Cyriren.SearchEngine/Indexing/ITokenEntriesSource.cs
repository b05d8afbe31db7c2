// Stand-in for Cyriren.SearchEngine: anything that holds token entries by token name (a found
// document, a plain token list), with typed readers of the values.
namespace Cyriren.SearchEngine;

public interface ITokenEntriesSource
{
    /// <summary>Entries of the named token, in index order; empty when there are none.</summary>
    IReadOnlyList<ITokenEntry> GetTokensList(string name);
}

public static class TokenEntriesSourceExtensions
{
    /// <summary>The first entry of the token, or null.</summary>
    public static ITokenEntry GetSingleToken(this ITokenEntriesSource self, string name) =>
        self.GetTokensList(name).FirstOrDefault();

    public static string GetTokenStringValue(this ITokenEntriesSource self, string name) =>
        self.GetTokensList(name).Select(x => x.StringValue).FirstOrDefault(x => x != null);

    public static Guid? GetTokenGuidValue(this ITokenEntriesSource self, string name) =>
        self.GetTokensList(name).Select(x => x.GuidValue).FirstOrDefault(x => x != null);

    public static List<Guid> GetTokenGuidValues(this ITokenEntriesSource self, string name) =>
        self.GetTokensList(name).Where(x => x.GuidValue != null).Select(x => x.GuidValue.Value).ToList();

    public static long? GetTokenNumberValue(this ITokenEntriesSource self, string name) =>
        self.GetTokensList(name).Select(x => x.NumberValue).FirstOrDefault(x => x != null);

    public static List<long> GetTokenNumberValues(this ITokenEntriesSource self, string name) =>
        self.GetTokensList(name).Where(x => x.NumberValue != null).Select(x => x.NumberValue.Value).ToList();

    public static DateTime? GetTokenDateTimeValue(this ITokenEntriesSource self, string name) =>
        self.GetTokensList(name).Select(x => x.DateTimeValue).FirstOrDefault(x => x != null);

    public static List<DateTime> GetTokenDateTimeValues(this ITokenEntriesSource self, string name) =>
        self.GetTokensList(name).Where(x => x.DateTimeValue != null).Select(x => x.DateTimeValue.Value).ToList();

    /// <summary>The enum member stored as the token's number; default(T) when the token is absent.</summary>
    public static T GetTokenEnumValue<T>(this ITokenEntriesSource self, string name) where T : struct, Enum
    {
        var number = self.GetTokenNumberValue(name);
        return number == null ? default : (T)Enum.ToObject(typeof(T), number.Value);
    }

    public static List<T> GetTokenEnumValues<T>(this ITokenEntriesSource self, string name) where T : struct, Enum =>
        self.GetTokenNumberValues(name).Select(x => (T)Enum.ToObject(typeof(T), x)).ToList();
}

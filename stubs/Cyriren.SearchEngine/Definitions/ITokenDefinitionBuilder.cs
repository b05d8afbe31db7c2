// Stand-in for Cyriren.SearchEngine: the fluent token declaration: name, then the values drawn
// from the document, then which typed fields (guid, string, number, date) each value fills, which
// one is the keyword the value id is made from, its search terms and its sort.
namespace Cyriren.SearchEngine;

public interface ITokenDefinitionsBuilder<T>
{
    ITokenValuesBuilder<T> Token(string name, string displayName = null);

    /// <summary>A full-text token: its one string value is matched by <see cref="QueryableToken.ContainsText"/>.</summary>
    ITokenValuesBuilder<T> TextToken(string name, string displayName = null);
}

public interface ITokenValuesBuilder<T>
{
    ITokenDefinitionBuilder<T, TValue> Value<TValue>(Func<T, TValue> selector);
    ITokenDefinitionBuilder<T, TValue> Values<TValue>(Func<T, IEnumerable<TValue>> selector);
    ITokenDefinitionBuilder<T, TValue> ValueWithHolders<TValue>(Func<T, ValueWithHolders<TValue>> selector);
    ITokenDefinitionBuilder<T, TValue> ValuesWithHolders<TValue>(Func<T, IEnumerable<ValueWithHolders<TValue>>> selector);
}

public interface ITokenDefinitionBuilder<T>
{
    TokenDefinition<T> BuildDefinition();
}

/// <summary>
/// By default a value fills the field of its own kind (string, Guid, DateTime, whole number or
/// enum, bool as 0/1) and is its own keyword. A field set here replaces that; a field set with
/// keyword true makes that field's value the source of the value id.
/// </summary>
public interface ITokenDefinitionBuilder<T, TValue> : ITokenDefinitionBuilder<T>
{
    ITokenDefinitionBuilder<T, TValue> Guid(Func<TValue, System.Guid?> selector, bool keyword = false);
    ITokenDefinitionBuilder<T, TValue> String(Func<TValue, string> selector, bool keyword = false);
    ITokenDefinitionBuilder<T, TValue> Number(Func<TValue, long?> selector, bool keyword = false);
    ITokenDefinitionBuilder<T, TValue> DateTime(Func<TValue, System.DateTime?> selector, bool keyword = false);
    ITokenDefinitionBuilder<T, TValue> Terms(Func<TValue, string> selector);
    ITokenDefinitionBuilder<T, TValue> Terms(Func<TValue, IEnumerable<string>> selector);

    /// <summary>The value is an enum member: its number is the keyword, its name the string.</summary>
    ITokenDefinitionBuilder<T, TValue> Enum();

    /// <summary>Values that are not defined members of their enum are left out of the index.</summary>
    ITokenDefinitionBuilder<T, TValue> KnownEnumValues();

    ITokenDefinitionBuilder<T, TValue> SortByNumberValue(SortDirection direction);
    ITokenDefinitionBuilder<T, TValue> SortByStringValue(SortDirection direction);

    /// <summary>Token values are offered most frequent first.</summary>
    ITokenDefinitionBuilder<T, TValue> SortByStatistic();

    ITokenDefinitionBuilder<T, TValue> Variable(string name, string displayName, Func<long?, bool> predicate);
}

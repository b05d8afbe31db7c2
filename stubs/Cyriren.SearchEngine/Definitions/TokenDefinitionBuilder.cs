// Stand-in for Cyriren.SearchEngine: implementation of the fluent token declaration.
using System.Globalization;

namespace Cyriren.SearchEngine;

internal sealed class TokenDefinitionsBuilder<T> : ITokenDefinitionsBuilder<T>
{
    public ITokenValuesBuilder<T> Token(string name, string displayName = null) => new TokenValuesBuilder<T>(name, displayName, false);
    public ITokenValuesBuilder<T> TextToken(string name, string displayName = null) => new TokenValuesBuilder<T>(name, displayName, true);
}

internal sealed class TokenValuesBuilder<T> : ITokenValuesBuilder<T>, ITokenDefinitionBuilder<T>
{
    private readonly string _name;
    private readonly string _displayName;
    private readonly bool _isText;
    private ITokenDefinitionBuilder<T> _chosen;

    public TokenValuesBuilder(string name, string displayName, bool isText)
    {
        if (string.IsNullOrEmpty(name)) throw new ArgumentException("A token needs a name.", nameof(name));
        _name = name;
        _displayName = displayName;
        _isText = isText;
    }

    public ITokenDefinitionBuilder<T, TValue> Value<TValue>(Func<T, TValue> selector) =>
        Choose<TValue>(x => new[] { (selector(x), (HoldersList)null) });

    public ITokenDefinitionBuilder<T, TValue> Values<TValue>(Func<T, IEnumerable<TValue>> selector) =>
        Choose<TValue>(x => (selector(x) ?? Enumerable.Empty<TValue>()).Select(v => (v, (HoldersList)null)));

    public ITokenDefinitionBuilder<T, TValue> ValueWithHolders<TValue>(Func<T, ValueWithHolders<TValue>> selector) =>
        Choose<TValue>(x => selector(x) is { } v ? new[] { (v.Value, v.Holders) } : Array.Empty<(TValue, HoldersList)>());

    public ITokenDefinitionBuilder<T, TValue> ValuesWithHolders<TValue>(Func<T, IEnumerable<ValueWithHolders<TValue>>> selector) =>
        Choose<TValue>(x => (selector(x) ?? Enumerable.Empty<ValueWithHolders<TValue>>()).Where(v => v != null).Select(v => (v.Value, v.Holders)));

    private ITokenDefinitionBuilder<T, TValue> Choose<TValue>(Func<T, IEnumerable<(TValue, HoldersList)>> source)
    {
        var builder = new TokenDefinitionBuilder<T, TValue>(_name, _displayName ?? _name, _isText, source);
        _chosen = builder;
        return builder;
    }

    /// <summary>A token declared by name only has no values.</summary>
    public TokenDefinition<T> BuildDefinition() =>
        _chosen?.BuildDefinition()
        ?? new TokenDefinition<T>(new TokenInfo { Name = _name, DisplayName = _displayName ?? _name, IsText = _isText }, _ => Enumerable.Empty<TokenValue>());
}

internal sealed class TokenDefinitionBuilder<T, TValue> : ITokenDefinitionBuilder<T, TValue>
{
    private enum Field { None, Guid, String, Number, DateTime }

    private readonly string _name;
    private readonly string _displayName;
    private readonly bool _isText;
    private readonly Func<T, IEnumerable<(TValue Value, HoldersList Holders)>> _source;
    private Func<TValue, System.Guid?> _guid;
    private Func<TValue, string> _string;
    private Func<TValue, long?> _number;
    private Func<TValue, System.DateTime?> _dateTime;
    private Func<TValue, IEnumerable<string>> _terms;
    private Field _keyword;
    private bool _enum;
    private bool _knownEnumValues;
    private TokenSortKind _sort;
    private SortDirection _sortDirection;
    private readonly List<TokenVariable> _variables = new();

    public TokenDefinitionBuilder(string name, string displayName, bool isText, Func<T, IEnumerable<(TValue, HoldersList)>> source)
    {
        _name = name;
        _displayName = displayName;
        _isText = isText;
        _source = source;
    }

    public ITokenDefinitionBuilder<T, TValue> Guid(Func<TValue, System.Guid?> selector, bool keyword = false) =>
        Set(() => _guid = selector, keyword, Field.Guid);

    public ITokenDefinitionBuilder<T, TValue> String(Func<TValue, string> selector, bool keyword = false) =>
        Set(() => _string = selector, keyword, Field.String);

    public ITokenDefinitionBuilder<T, TValue> Number(Func<TValue, long?> selector, bool keyword = false) =>
        Set(() => _number = selector, keyword, Field.Number);

    public ITokenDefinitionBuilder<T, TValue> DateTime(Func<TValue, System.DateTime?> selector, bool keyword = false) =>
        Set(() => _dateTime = selector, keyword, Field.DateTime);

    public ITokenDefinitionBuilder<T, TValue> Terms(Func<TValue, string> selector) =>
        Terms(x => selector(x) is { } term ? new[] { term } : Array.Empty<string>());

    public ITokenDefinitionBuilder<T, TValue> Terms(Func<TValue, IEnumerable<string>> selector)
    {
        _terms = selector;
        return this;
    }

    public ITokenDefinitionBuilder<T, TValue> Enum()
    {
        _enum = true;
        return this;
    }

    public ITokenDefinitionBuilder<T, TValue> KnownEnumValues()
    {
        _knownEnumValues = true;
        return this;
    }

    public ITokenDefinitionBuilder<T, TValue> SortByNumberValue(SortDirection direction) => Sort(TokenSortKind.Number, direction);
    public ITokenDefinitionBuilder<T, TValue> SortByStringValue(SortDirection direction) => Sort(TokenSortKind.String, direction);
    public ITokenDefinitionBuilder<T, TValue> SortByStatistic() => Sort(TokenSortKind.Statistic, SortDirection.Descending);

    public ITokenDefinitionBuilder<T, TValue> Variable(string name, string displayName, Func<long?, bool> predicate)
    {
        _variables.Add(new TokenVariable { Name = name, DisplayName = displayName ?? name, Predicate = predicate });
        return this;
    }

    public TokenDefinition<T> BuildDefinition()
    {
        var info = new TokenInfo
        {
            Name = _name,
            DisplayName = _displayName,
            IsText = _isText,
            Sort = _sort,
            SortDirection = _sortDirection,
            Variables = _variables.ToList()
        };
        return new TokenDefinition<T>(info, document => _source(document).Select(Convert).Where(x => x != null).ToList());
    }

    private ITokenDefinitionBuilder<T, TValue> Set(Action assign, bool keyword, Field field)
    {
        assign();
        if (keyword)
        {
            _keyword = field;
        }
        else if (_keyword == field)
        {
            _keyword = Field.None;
        }

        return this;
    }

    private ITokenDefinitionBuilder<T, TValue> Sort(TokenSortKind kind, SortDirection direction)
    {
        _sort = kind;
        _sortDirection = direction;
        return this;
    }

    /// <summary>Null values, values no one may see and unknown enum members give no token value.</summary>
    private TokenValue Convert((TValue Value, HoldersList Holders) item)
    {
        object value = item.Value;
        if (value == null) return null;
        if (item.Holders is { IsAny: false, Count: 0 }) return null;
        if (_knownEnumValues && value is System.Enum e && !System.Enum.IsDefined(e.GetType(), e)) return null;

        // Defaults from the value's own kind.
        System.Guid? guid = null;
        string text = null;
        long? number = null;
        decimal? dec = null;
        System.DateTime? date = null;
        var primitive = true;
        switch (value)
        {
            case string s: text = s; break;
            case System.Guid g: guid = g; break;
            case System.DateTime d: date = d; break;
            case System.Enum en: number = System.Convert.ToInt64(en, CultureInfo.InvariantCulture); text = en.ToString(); break;
            case bool b: number = b ? 1 : 0; break;
            case sbyte or byte or short or ushort or int or uint or long: number = System.Convert.ToInt64(value, CultureInfo.InvariantCulture); break;
            case decimal or double or float: dec = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture); break;
            default: primitive = false; break;
        }

        if (_enum && value is not System.Enum && number == null)
        {
            throw new InvalidOperationException($"Token '{_name}' is declared as enum but has a value of type {value.GetType()}.");
        }

        var v = item.Value;
        if (_guid != null) guid = _guid(v);
        if (_string != null) text = _string(v);
        if (_number != null) number = _number(v);
        if (_dateTime != null) date = _dateTime(v);

        long valueId;
        object keyword = _keyword switch
        {
            Field.Guid => guid,
            Field.String => text,
            Field.Number => number,
            Field.DateTime => date,
            _ => null
        };
        if (keyword != null)
        {
            valueId = SearchEngine.GenerateValueIdOf(keyword);
        }
        else if (_isText)
        {
            valueId = SearchEngine.GenerateValueId(text);
        }
        else if (primitive)
        {
            valueId = SearchEngine.GenerateValueIdOf(value is System.Enum ? number : value);
        }
        else
        {
            valueId = SearchEngine.Hash(string.Join("|", "c", guid?.ToString("N"), text,
                number?.ToString(CultureInfo.InvariantCulture), date?.Ticks.ToString(CultureInfo.InvariantCulture),
                dec?.ToString(CultureInfo.InvariantCulture)));
        }

        var terms = _terms != null
            ? (_terms(v) ?? Enumerable.Empty<string>()).Where(x => !string.IsNullOrEmpty(x)).ToArray()
            : text != null ? new[] { text } : Array.Empty<string>();

        return new TokenValue
        {
            Name = _name,
            ValueId = valueId,
            StringValue = text,
            GuidValue = guid,
            NumberValue = number,
            DecimalValue = dec,
            DateTimeValue = date,
            Terms = terms,
            Holders = item.Holders == null || item.Holders.IsAny ? null : item.Holders.ToArray()
        };
    }
}

// Stand-in for Cyriren.SearchEngine: one indexed value of a token, as searches return it.
namespace Cyriren.SearchEngine;

public interface ITokenEntry
{
    /// <summary>Token (definition) name.</summary>
    string Name { get; }

    /// <summary>Id of the value, as <see cref="SearchEngine.GenerateValueId(string)"/> gives it.</summary>
    long ValueId { get; }

    /// <summary>Same as <see cref="ValueId"/>.</summary>
    long Id { get; }

    string StringValue { get; }
    Guid? GuidValue { get; }
    long? NumberValue { get; }
    decimal? DecimalValue { get; }
    DateTime? DateTimeValue { get; }
}

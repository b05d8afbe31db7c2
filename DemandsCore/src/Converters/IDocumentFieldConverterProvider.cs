namespace Demands.Core.Converters;

/// <summary>
/// The converters of custom fields by field name, for one document type or, with no
/// <see cref="DocumentTypeId"/>, for every type without a table of its own.
/// </summary>
public interface IDocumentFieldConverterProvider
{
    Guid? DocumentTypeId { get; }

    Dictionary<string, IDocumentFieldConverter> Get();
}

namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// The document part types (implementations of the services' document part contracts) that apply
/// to one document type's model class, its base classes' parts included.
/// </summary>
public class DocumentTypePartProvider
{
    private readonly HashSet<Type> _partTypes;

    public DocumentTypePartProvider(IEnumerable<Type> partTypes)
    {
        _partTypes = new HashSet<Type>(partTypes ?? Enumerable.Empty<Type>());
    }

    public IReadOnlyCollection<Type> PartTypes => _partTypes;
}

namespace Demands.Application.Requests;

/// <summary>
/// A request on documents of one model type (the handler's document type argument), handled by
/// the handler type for that model type and the ones derived from it.
/// </summary>
public class DocumentRequestDescriptor : RequestDescriptor
{
	public DocumentRequestDescriptor(Type requestType, Type handlerType, Type documentType)
		: base(requestType, handlerType)
	{
		DocumentType = documentType;
	}

	/// <summary>The document model type (Document or a type derived from it).</summary>
	public Type DocumentType { get; }
}

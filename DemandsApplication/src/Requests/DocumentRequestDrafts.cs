using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Request;

namespace Demands.Application.Requests;

/// <summary>
/// Makes blank document requests. The request contracts expose DocumentId, DocumentTypeId and
/// ProfileId read-only, while the view and mobile request classes have setters; the setters are
/// found by name once per request type.
/// </summary>
internal static class DocumentRequestDrafts
{
	public static TRequest Create<TRequest>(Document document, Profile profile)
		where TRequest : IDocumentRequestDTO, new()
	{
		var draft = new TRequest();
		Set(draft, nameof(IDocumentRequestDTO.DocumentId), document.Id);
		Set(draft, nameof(IDocumentRequestDTO.DocumentTypeId), document.Type.Id);
		if (profile != null)
			Set(draft, nameof(IRequestDTO.ProfileId), profile.Id);
		return draft;
	}

	private static void Set(object target, string propertyName, Guid value)
	{
		var property = target.GetType().GetProperty(propertyName);
		if (property?.CanWrite == true && property.PropertyType == typeof(Guid))
			property.SetValue(target, value);
	}
}

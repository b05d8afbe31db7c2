/*
 * Maps mobile document DTO instances by their lower-cased runtime class name and looks them up
 * from a subsystem name. Names with no match fall back to the DemandMobileDTO instance, and names
 * can also be parsed case-insensitively into DocumentDTOType values.
 */
using Demands.Mobile.DTO.Documents;
using Solo.Toolbox.Extensions;

namespace Demands.Application.Mobile;

public class DocumentMobileDTOTypesProvider
{
	private readonly Dictionary<string, DocumentMobileDTO> _documents;

	private static string DefaultTypeName => "DemandMobileDTO".ToLower();

	public DocumentMobileDTOTypesProvider(IEnumerable<DocumentMobileDTO> documents)
	{
		_documents = documents.ToDictionary(x => x.GetType().Name.ToLower(), x => x);
		// This indexer throws if no DemandMobileDTO instance was supplied, and Add throws if a
		// class named DemoDemandMobileDTO is also registered.
		_documents.Add("DemoDemandMobileDTO".ToLower(), _documents[DefaultTypeName]);
	}

	public DocumentMobileDTO? GetDocument(string name)
	{
		var subsystemTypeName = name + "MobileDTO";
		// For example, "Demand" becomes the key "demandmobiledto".
		var documentMobileDTO = _documents.GetOrDefault(subsystemTypeName.ToLower());
		return documentMobileDTO ?? _documents.GetOrDefault(DefaultTypeName);
	}

	public DocumentDTOType? GetDTOType(string name)
	{
		return Enum.TryParse(typeof(DocumentDTOType), name, true, out var type) && type is DocumentDTOType documentDTOType ? documentDTOType : null;
	}
}

namespace Demands.Services.Xml;

/// <summary>
/// Makes the XML form of documents of one model class; implementations derive from
/// <see cref="DocumentXmlFactory{TDocument}"/>, which names the class.
/// </summary>
public interface IDocumentXmlFactory
{
}

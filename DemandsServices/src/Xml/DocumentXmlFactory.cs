using Demands.Core.Model.Documents;

namespace Demands.Services.Xml;

/// <summary>Base of the XML factories: the factory serves documents of <typeparamref name="TDocument"/> and its subclasses.</summary>
public abstract class DocumentXmlFactory<TDocument> : IDocumentXmlFactory where TDocument : Document
{
}

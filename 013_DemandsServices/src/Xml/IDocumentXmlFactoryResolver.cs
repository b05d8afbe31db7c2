using Demands.Core.Model.Documents;

namespace Demands.Services.Xml;

public interface IDocumentXmlFactoryResolver
{
    /// <summary>The factory of the document's model class (or its nearest base); null when none serves it.</summary>
    IDocumentXmlFactory Resolve(Document document);
}

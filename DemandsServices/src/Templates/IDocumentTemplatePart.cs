using Demands.Core.Model.Documents;
using Demands.Services.DocumentParts;

namespace Demands.Services.Templates;

/// <summary>Gives the printed form of documents of a model class.</summary>
public interface IDocumentTemplatePart
{
    IDocumentTemplate CreateTemplate(Document document);
}

/// <summary>The template part of documents of <typeparamref name="TDocument"/>.</summary>
public interface IDocumentTemplatePart<TDocument> : IDocumentPart<TDocument>, IDocumentTemplatePart where TDocument : Document
{
}

using Demands.Core.Model.Documents;

namespace Demands.Services.Templates;

/// <summary>The printed form of any document: its header, text, signatures and resolution ("Document" template).</summary>
public class DefaultDocumentTemplate : DocumentTemplate<Document>
{
    public const string TemplateName = "Document";

    public DefaultDocumentTemplate(Document document) : base(document)
    {
    }

    public override string Name => TemplateName;

    public override bool AddDocumentFooterToAttachments => true;
}

/// <summary>Gives every document the default printed form unless its model class has its own.</summary>
public class DefaultDocumentTemplatePart : IDocumentTemplatePart<Document>
{
    public IDocumentTemplate CreateTemplate(Document document) => new DefaultDocumentTemplate(document);
}

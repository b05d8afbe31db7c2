using Demands.Core.Model.DocumentTypes;

namespace Demands.Core.Model.DocumentTypeConfigurations;

/// <summary>
/// Settings of a document type that an administrator can edit; stored as JSON under the document
/// type's id and applied on top of the type built in code (<see cref="DocumentType.ApplyConfiguration"/>).
/// Types with more settings derive from this class and implement IDocumentTypeCustomConfiguration.
/// </summary>
public class DocumentTypeConfiguration
{
    /// <summary>Id of the configured document type.</summary>
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string ShortName { get; set; }

    public DiscussionMessageReceiverScope DiscussionMessageReceiverScope { get; set; }
}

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

    /// <summary>
    /// Copies the settings of another configuration of the same type into this one, keeping this
    /// instance (cached and shared) alive. Properties are copied by reflection, so derived
    /// configurations copy their own settings too; the id stays.
    /// </summary>
    public virtual void Clone(DocumentTypeConfiguration source)
    {
        if (source == null || ReferenceEquals(source, this))
            return;

        var properties = GetType().GetProperties()
            .Where(x => x.CanRead && x.CanWrite && x.GetIndexParameters().Length == 0)
            .Where(x => x.Name != nameof(Id))
            .Where(x => x.DeclaringType!.IsInstanceOfType(source));

        foreach (var property in properties)
        {
            property.SetValue(this, property.GetValue(source));
        }
    }
}

using Demands.Core.Model.DocumentTypeConfigurations;
using Solo.Toolbox.Configurations;

namespace Demands.Common.Configurations;

/// <summary>
/// Settings of one document type that are registered as a custom configuration and can be edited at run time:
/// the stored settings of that type are copied into it.
/// </summary>
public interface IDocumentTypeCustomConfiguration : ICustomConfiguration
{
    /// <summary>Id of the settings as they are stored and edited; the provider sets it to <see cref="DocumentTypeId"/>.</summary>
    Guid Id { get; set; }

    /// <summary>The document type these settings are for.</summary>
    Guid DocumentTypeId { get; }

    /// <summary>Takes over the values of <paramref name="source"/>.</summary>
    void Clone(DocumentTypeConfiguration source);
}

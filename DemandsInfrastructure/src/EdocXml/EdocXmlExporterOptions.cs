/*
 * Holds the list of per-document-type export options that the exporter searches by type.
 */
namespace Demands.Infrastructure.EdocXml;

public sealed class EdocXmlExporterOptions
{
    public required List<IEdocXmlDocumentOptions> DocumentOptions { get; set; } = [];
}

/*
 * Exports a document as XML. It finds the options registered for the document's exact runtime type
 * and validates them. The converter then builds the data tree, and XmlSerializer writes it into a
 * memory stream.
 */
using System.Xml;
using System.Xml.Serialization;
using Demands.Core.Model.Documents;
using Demands.Infrastructure.EdocXml.Models;
using Demands.Services.EdocXml;

namespace Demands.Infrastructure.EdocXml;

internal sealed class EdocXmlExporter : IEdocXmlExporter
{
    private readonly EdocXmlExporterOptions _options;
    private readonly EdocDocumentXmlConverter _documentXmlConverter;

    public EdocXmlExporter(EdocXmlExporterOptions options, EdocDocumentXmlConverter documentXmlConverter)
    {
        _options = options;
        _documentXmlConverter = documentXmlConverter;
    }

    public bool CanExport(Document document)
    {
        var options = GetOptions(document);

        return options != null && options.CanExport(document);
    }

    public async Task<Stream> ExportAsync(EdocXmlExportRequest request, CancellationToken ct)
    {
        var options = GetOptions(request.Document);

        // Validate throws when no options exist or the options forbid export, before options is
        // used, so a null from GetOptions never reaches the converter.
        Validate(request.Document, options);

        var data = _documentXmlConverter.Convert(request, options);

        var serializer = new XmlSerializer(typeof(DocumentXmlData));

        var stream = new MemoryStream();
        var writer = new StreamWriter(stream);

        serializer.Serialize(writer, data);

        // Rewinds so the caller reads from the start; the caller receives the stream and is
        // responsible for disposing it.
        stream.Seek(0, SeekOrigin.Begin);

        return await Task.FromResult(stream);
    }

    private void Validate(Document document, IEdocXmlDocumentOptions options)
    {
        if (!CanExport(document))
        {
            throw new InvalidOperationException($"Can not export document type {document.GetType().Name}, need configuration");
        }

        var xmlDocumentType = options.XmlDocumentType;

        // ValidTypes holds only DocumentXmlDocumentType.Other, so any other configured string
        // fails here.
        if (!DocumentXmlDocumentType.ValidTypes.Contains(xmlDocumentType))
        {
            throw new InvalidOperationException($"Configured {nameof(options.XmlDocumentType)} {xmlDocumentType} for {document.GetType()} " +
                                                $"is not from {typeof(DocumentXmlDocumentType)} enum");
        }
    }

    private IEdocXmlDocumentOptions? GetOptions(Document document)
    {
        var documentType = document.GetType();

        // Matching is by exact type, so a subclass gets no options from an entry for its base
        // class, and two entries for one type make SingleOrDefault throw.
        return _options.DocumentOptions.SingleOrDefault(x => x.Type == documentType);
    }
}

/*
 * Contract for exporting a document to a stream, with CanExport telling callers whether a given
 * document can be exported.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model.Documents;

namespace Demands.Services.EdocXml;

public interface IEdocXmlExporter
{
    bool CanExport(Document document);

    Task<Stream> ExportAsync(EdocXmlExportRequest request, CancellationToken ct);
}

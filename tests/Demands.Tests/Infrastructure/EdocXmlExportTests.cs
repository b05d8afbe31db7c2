/*
 * Checks the export of a document to edoc XML through IEdocXmlExporter. The test registers the
 * plain Document type in the exporter options and builds an unsaved memo by the sidorov employee,
 * which cannot be exported while it is an unsigned draft. It then adds an approving signature by
 * the author and a ratification by ivanov that is digital and made under a power of attorney,
 * marks the document approved, and reads the exported XML to check the employer, document, author
 * and signature elements. Request, Demand, Sign and Profile build the in-memory inputs.
 */
using System.Xml.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Infrastructure.EdocXml;
using Demands.Infrastructure.EdocXml.Models;
using Demands.Services;
using Demands.Services.EdocXml;
using Demands.Services.Profiles;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Web;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Infrastructure;

[Collection(DemandsAppCollection.Name)]
public class EdocXmlExportTests(DemandsApp app)
{
    // ivanov (general director) ratifies what sidorov (head of the document department) wrote.
    private static readonly Guid IvanovId = Guid.Parse("0a000000-0000-4000-8000-0000000000c9");
    private static readonly Guid SidorovId = Guid.Parse("0a000000-0000-4000-8000-0000000000cb");

    [Fact]
    public async Task Export_WritesTheDocumentItsEmployerAuthorAndSignatures()
    {
        await app.StartedAsync();
        using var scope = app.Services.CreateScope();
        var services = scope.ServiceProvider;
        // A deployment names the document types it exports (IConfigureOptions<EdocXmlExporterOptions>).
        var options = services.GetRequiredService<EdocXmlExporterOptions>();
        // The options object comes from the container and may be reached by other tests as well,
        // so the check and the add run under a lock and the entry is added at most once.
        lock (options)
        {
            if (options.DocumentOptions.All(x => x.Type != typeof(Document)))
                options.DocumentOptions.Add(new EdocXmlDocumentOptions<Document> { XmlDocumentType = DocumentXmlDocumentType.Other });
        }
        var exporter = services.GetRequiredService<IEdocXmlExporter>();

        var document = Demand(services, SidorovId, "О передаче дел в архив");
        // An unsigned draft fails CanExport, and ExportAsync refuses it by throwing
        // InvalidOperationException.
        Assert.False(exporter.CanExport(document));
        await Assert.ThrowsAsync<InvalidOperationException>(() => exporter.ExportAsync(Request(document), CancellationToken.None));
        Sign(services, document, SidorovId, Document.ApprovementPurposes.InnerEmployeeApproving, new DateTime(2026, 12, 10));
        var ratification = Sign(services, document, IvanovId, Document.ApprovementPurposes.Ratification, new DateTime(2026, 12, 11));
        // The general director signs digitally, under a power of attorney.
        ratification.Digital = new DigitalSignature { Value = "AQID" };
        ratification.Procuration = new Procuration { Number = "77 АА 1234567" };
        document.State = DocumentState.Approved;
        // Export is allowed once both signatures are added and the state is Approved.
        Assert.True(exporter.CanExport(document));

        // The attachment dictionaries are keyed by the same Procuration and DigitalSignature
        // objects that sit on the ratification, which ties each file to its signature; the
        // document stream's length is what the size element reports.
        await using var stream = await exporter.ExportAsync(new EdocXmlExportRequest
        {
            Document = document,
            DocumentFile = new AttachmentFile("order.pdf", new MemoryStream(new byte[1234])),
            ProofFileByProcuration = new Dictionary<Procuration, AttachmentFile> { [ratification.Procuration] = new("proof.xml", new MemoryStream(new byte[10])) },
            SignatureFileBySignature = new Dictionary<DigitalSignature, AttachmentFile> { [ratification.Digital] = new("order.pdf.sig", new MemoryStream(new byte[3])) }
        }, CancellationToken.None);

        var content = XDocument.Load(stream).Root!.Element("content")!;
        Assert.Equal("ООО «Пример»", content.Element("employername")?.Value);
        Assert.Equal("7700000001", content.Element("innemployer")?.Value);
        var docInfo = content.Element("docinfo")!;
        Assert.Equal("О передаче дел в архив", docInfo.Element("docName")?.Value);
        Assert.Equal(document.Number.ToString(), docInfo.Element("docNumber")?.Value);
        // The type code follows from the DocumentXmlDocumentType.Other entry added to the options
        // above.
        Assert.Equal("12.999", docInfo.Element("docType")?.Value);
        Assert.Equal("order.pdf", docInfo.Element("file")?.Value);
        Assert.Equal("1234", docInfo.Element("size")?.Value);
        // The document date is the ratification's time, not the time of the author's earlier
        // approving signature.
        Assert.Equal("2026-12-11", docInfo.Element("date")?.Value);
        var author = docInfo.Element("employeeinfo")!;
        Assert.Equal("Сидоров", author.Element("lastNameinfo")?.Value);
        Assert.Equal("Пётр", author.Element("firstnameinfo")?.Value);
        Assert.Equal("Начальник отдела", author.Element("jobtitle")?.Value);
        Assert.Equal("2026-12-10", author.Element("signature")?.Element("date")?.Value);
        // The author's signature carries no digital value and is written as a simple signature
        // inside the author's info.
        Assert.Equal("true", author.Element("signature")?.Element("simple")?.Value);
        // Only the ratification appears as a separate signature element, carrying its signature
        // file and the proof file of the power of attorney.
        var ratifier = Assert.Single(docInfo.Elements("signature"));
        Assert.Equal("order.pdf.sig", ratifier.Element("x509")?.Element("file")?.Value);
        Assert.Equal("proof.xml", ratifier.Element("powerOfAttorney")?.Element("file")?.Value);
    }

    private static EdocXmlExportRequest Request(Document document) => new()
    {
        Document = document,
        DocumentFile = new AttachmentFile("order.pdf", new MemoryStream(new byte[1234])),
        ProofFileByProcuration = new Dictionary<Procuration, AttachmentFile>(),
        SignatureFileBySignature = new Dictionary<DigitalSignature, AttachmentFile>()
    };

    private static Document Demand(IServiceProvider services, Guid authorId, string title)
    {
        var type = services.GetRequiredService<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        var document = type.CreateEmptyDocument();
        document.Id = Guid.NewGuid();
        document.Type = type;
        // A fixed number is enough because this document is never saved or indexed.
        document.Number = new DocumentNumber("2612", 42);
        document.Title = title;
        document.State = DocumentState.Draft;
        document.AuthorProfile = Profile(services, authorId);
        return document;
    }

    /// <summary>
    /// Adds an approvement slot owned by the signer's appointment with the given purpose and time,
    /// and returns the signature so the caller can make it digital or attach a power of attorney.
    /// </summary>
    private static Signature Sign(IServiceProvider services, Document document, Guid employeeId, string purpose, DateTime time)
    {
        var profile = Profile(services, employeeId);
        var signature = new Signature(profile, null) { Time = time };
        document.Approvement.Add(new ApprovementSlot { Owner = profile.Appointment, Purpose = purpose, Document = document, Signature = signature });
        return signature;
    }

    private static Core.Model.Profiles.Profile Profile(IServiceProvider services, Guid employeeId)
    {
        var employee = services.GetRequiredService<IEmployeeService>().GetEmployee(employeeId);
        // The employee's first profile is taken as the one they act under.
        return services.GetRequiredService<IProfileService>().GetMyProfiles(employee).First();
    }
}

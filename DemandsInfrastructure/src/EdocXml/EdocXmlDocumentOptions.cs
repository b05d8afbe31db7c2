/*
 * Export settings for one document type. Each delegate takes the concrete document type and has a
 * default. The explicit interface members wrap the delegates so the exporter can call them with a
 * base Document. The cast inside each wrapper throws if it is given another type; the exporter
 * only picks options whose Type equals the document's runtime type.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;

namespace Demands.Infrastructure.EdocXml;

public class EdocXmlDocumentOptions<TDocument> : IEdocXmlDocumentOptions
    where TDocument : Document
{
    public Type Type => typeof(TDocument);

    public required string XmlDocumentType { get; set; }

    public Func<TDocument, OrgUnit> GetEmployer { get; set; } = DefaultGetEmployer;

    public Func<TDocument, IReadOnlyCollection<Signature>> GetEmployerSignatures { get; set; } = DefaultGetEmployerSignatures;

    public Func<TDocument, string?> GetJobApplicantPostName { get; set; } = _ => null;

    public Func<TDocument, bool> CanExport { get; set; } = DefaultCanExport;

    Func<Document, IReadOnlyCollection<Signature>> IEdocXmlDocumentOptions.GetEmployerSignatures => x => GetEmployerSignatures((TDocument)x);
    Func<Document, string?> IEdocXmlDocumentOptions.GetJobApplicantPostName => x => GetJobApplicantPostName((TDocument)x);
    Func<Document, bool> IEdocXmlDocumentOptions.CanExport => x => CanExport((TDocument)x);
    Func<Document, OrgUnit> IEdocXmlDocumentOptions.GetEmployer => x => GetEmployer((TDocument)x);

    private static IReadOnlyCollection<Signature> DefaultGetEmployerSignatures(TDocument document)
    {
        var ratifierApprovementSlot = document.GetRatifierApprovementSlot();

        // By default the only employer signature is the one in the ratifier approvement slot.
        return [ratifierApprovementSlot.Signature];
    }

    private static bool DefaultCanExport(TDocument document)
    {
        // By default export is allowed only in the Active, Ended and Approved states.
        return document.State.In(Core.Model.DocumentState.Active, Core.Model.DocumentState.Ended, Core.Model.DocumentState.Approved);
    }

    private static OrgUnit DefaultGetEmployer(TDocument document)
    {
        var appointment = document.AuthorProfile.Appointment;

        return appointment.GetOrganization();
    }
}

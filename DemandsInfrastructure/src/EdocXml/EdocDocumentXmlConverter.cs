/*
 * Turns an export request into the nested XML data tree. Document info is built first from the
 * attachments, the employer signatures and the author's employee block. It is then wrapped in the
 * employer block, which becomes the content of a fresh data envelope. Each signature is mapped the
 * same way: it gets an x509 reference when the request carries a file for its digital part, and a
 * power-of-attorney block when it has a procuration.
 */
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Infrastructure.EdocXml.Extensions;
using Demands.Infrastructure.EdocXml.Models;
using Demands.Services.EdocXml;

namespace Demands.Infrastructure.EdocXml;

internal class EdocDocumentXmlConverter
{
    public DocumentXmlData Convert(EdocXmlExportRequest request, IEdocXmlDocumentOptions options)
    {
        var docInfo = GetDocInfoAsync(request, options);
        var employerInfo = GetEmployerInfo(request.Document, docInfo, options);

        // Each call yields a new random Id and the local current time, and the version is fixed at
        // Item11.
        return new DocumentXmlData
        {
            Id = Guid.NewGuid(),
            Content = employerInfo,
            Created = DateTime.Now,
            Version = DocumentXmlVersion.Item11
        };
    }

    private static DocumentXmlDocInfo GetDocInfoAsync(EdocXmlExportRequest request, IEdocXmlDocumentOptions options)
    {
        var attachments = GetAttachments(request.Document);
        // Employer signatures come from the per-type options delegate, so which signatures appear
        // depends on configuration.
        var signatures = options.GetEmployerSignatures(request.Document)
            .Select(x => GetSignatureWithPoaAsync(x, request))
            .ToArray();
        var employeeInfo = GetEmployeeInfoAsync(request.Document, request);

        // Date is the latest employer signature time: for signatures at 10:00 and 15:00 it takes
        // 15:00. With no employer signatures MaxBy yields null, and the author's signature time is
        // used instead.
        return new DocumentXmlDocInfo
        {
            DocName = request.Document.Title,
            DocNumber = request.Document.Number.ToString() ?? string.Empty,
            Date = signatures.MaxBy(x => x.Date)?.Date ?? employeeInfo.Signature.Date,
            DocType = options.XmlDocumentType,
            Annotation = null,
            File = request.DocumentFile.FileName,
            Size = (uint)request.DocumentFile.FileSize,
            Signature = signatures,
            Attachment = [.. attachments],
            EmployeeInfo = [employeeInfo]
        };
    }

    private static DocumentXmlEmployerInfo GetEmployerInfo(Document document,
        DocumentXmlDocInfo docInfo,
        IEdocXmlDocumentOptions options)
    {
        var employer = options.GetEmployer(document);

        return new DocumentXmlEmployerInfo
        {
            EmployerName = employer.Name,
            InnEmployer = employer.Inn,
            Ogrn = employer.Ogrn,
            Kpp = employer.Kpp,
            JobTitle = options.GetJobApplicantPostName(document),
            DocInfo = docInfo
        };
    }

    private static DocumentXmlEmployeeInfo GetEmployeeInfoAsync(Document document, EdocXmlExportRequest request)
    {
        var author = document.AuthorProfile;
        // The author block carries the author's own signature, mapped like any other, while the
        // name and post come from the author's profile.
        var signatureWithPoaAsync = GetSignatureWithPoaAsync(document.GetAuthorSignature(), request);

        return new DocumentXmlEmployeeInfo
        {
            LastNameInfo = author.Employee.LastName,
            FirstNameInfo = author.Employee.FirstName,
            PatronymicInfo = author.Employee.MiddleName,
            JobTitle = author.Appointment.PostName,
            Signature = signatureWithPoaAsync
        };
    }

    private static DocumentXmlSignatureWithPoa GetSignatureWithPoaAsync(Core.Model.Signatures.Signature signature,
        EdocXmlExportRequest request)
    {
        var digital = signature.Digital;

        // A signature without a digital part never gets an x509 element.
        var x509 = digital == null ? null : GetXmlX509SignatureAsync(digital, request.SignatureFileBySignature);

        // Choice is the x509 reference when one was found and otherwise a boxed true, which the
        // serializer writes as the simple element.
        return new DocumentXmlSignatureWithPoa
        {
            Date = signature.Time,
            Snils = signature.Signer.Employee.Snils,
            Choice = x509 ?? (object)true,
            PowerOfAttorney = GetPowerOfAttorney(signature, request.ProofFileByProcuration)
        };
    }

    private static DocumentXmlX509Signature? GetXmlX509SignatureAsync(Core.Model.Signatures.DigitalSignature signature,
        IReadOnlyDictionary<Core.Model.Signatures.DigitalSignature, Core.Model.AttachmentFile> requestSignatureFileBySignature)
    {
        // TryGetValue leaves exportFile null when the request has no file for this signature, and
        // the caller then falls back to a simple signature.
        requestSignatureFileBySignature.TryGetValue(signature, out var exportFile);

        if (exportFile == null) return null;

        return new DocumentXmlX509Signature
        {
            File = exportFile.FileName,
            Size = (uint)exportFile.FileSize
        };
    }

    private static DocumentXmlPowerOfAttorneyType? GetPowerOfAttorney(Core.Model.Signatures.Signature signature,
        IReadOnlyDictionary<Procuration, Core.Model.AttachmentFile> proofFileByProcuration)
    {
        var procuration = signature.Procuration;
        if (procuration == null) return null;

        // A procuration without a proof file still yields a block, with File set to the
        // procuration number and Size set to 0.
        proofFileByProcuration.TryGetValue(procuration, out var powerOfAttorneyFile);

        return new DocumentXmlPowerOfAttorneyType
        {
            File = powerOfAttorneyFile?.FileName ?? procuration.Number,
            Size = (uint)(powerOfAttorneyFile?.FileSize ?? 0),
            PowerOfAttorney = null
        };
    }

    private static List<DocumentXmlAttachment> GetAttachments(Document document)
    {
        // Gives one entry per document attachment, in order. Path.GetExtension keeps the leading
        // dot, so scan.pdf gives .pdf, and a name without an extension gives an empty string.
        return document.Attachments
            .Select(x => new DocumentXmlAttachment
            {
                File = x.FileName,
                Size = (uint)x.FileSize,
                Annotation = null,
                EmployerSign = [],
                EmployeeSign = [],
                Extention = Path.GetExtension(x.FileName)
            })
            .ToList();
    }
}

/*
 * Registers a procuration from an uploaded document and a detached signature file. ExecuteAsync
 * requires all three ids and downloads the document. It parses the document with the
 * ParseProcurationQueryViewHandler, rewinds the same stream, and verifies the detached signature
 * against it. It then stamps the ids onto the parsed procuration and creates it together with its
 * access receivers. Verification succeeds when the signature is valid and at least one signer
 * certificate was in force on the issue date, belongs to an organization, and matches the
 * granter's name, SNILS and organization INN. FillDraft prefills the parse query and whether a
 * digital signature is required.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.QueryHandlers;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Cryptography;
using Demands.Services.Exceptions;
using Microsoft.Extensions.Logging;

namespace Demands.Application.View.CommandHandlers
{
    public class RegisterProcurationCommandViewHandler : CommandHandler<RegisterProcurationCommandViewDTO>
    {
        private readonly ParseProcurationQueryViewHandler _parseProcurationHandler;
        private readonly IAttachmentService _attachmentService;
        private readonly IProcurationService _procurationService;
        private readonly DigitalSignatureConfiguration _config;
        private readonly ICryptoService _cryptoService;
        private readonly ILogger<RegisterProcurationCommandViewHandler> _logger;

        public RegisterProcurationCommandViewHandler(ParseProcurationQueryViewHandler parseProcurationHandler,
            IAttachmentService attachmentService, IProcurationService procurationService, DigitalSignatureConfiguration config, ICryptoService cryptoService, ILogger<RegisterProcurationCommandViewHandler> logger)
        {
            _parseProcurationHandler = parseProcurationHandler;
            _attachmentService = attachmentService;
            _procurationService = procurationService;
            _config = config;
            _cryptoService = cryptoService;
            _logger = logger;
        }

        public override async Task<object> ExecuteAsync(RegisterProcurationCommandViewDTO request, CancellationToken ct)
        {
            // Each of the three ids is nullable in the DTO, so a missing one is rejected before
            // any file is downloaded.
            if (!request.ProcurationId.HasValue)
                throw new ValidationException();

            if (!request.ProcurationFileId.HasValue)
                throw new ValidationException();

            if (!request.ProcurationSignatureFileId.HasValue)
                throw new ValidationException();

            // Receivers are converted to Employee before the download starts; the DTO's default
            // empty array yields an empty receiver array.
            var accessReceivers = request.AccessReceivers.Select(x => (Employee)x).ToArray();

            var procurationFile = await _attachmentService.Download(request.ProcurationFileId.Value, ct);

            // The stream stays open across both parsing and signature verification, and is
            // disposed only after the procuration is created.
            await using (procurationFile.FileStream)
            {
                var procuration = _parseProcurationHandler.Parse(procurationFile);
                // Parsing may leave the stream position anywhere. Rewinding makes verification
                // read the whole document from its first byte.
                procurationFile.FileStream.Seek(0, SeekOrigin.Begin);
                await ValidateSignature(procuration, procurationFile.FileStream, request.ProcurationSignatureFileId.Value, ct);

                // These values are set after validation and overwrite whatever the parser
                // produced: the procuration takes the client-chosen id and refers to both stored
                // files.
                procuration.Id = request.ProcurationId.Value;
                procuration.ProofFileId = request.ProcurationFileId;
                procuration.GranterSignatureFileId = request.ProcurationSignatureFileId;
                await _procurationService.Create(procuration, accessReceivers);
            }

            return null;
        }

        public override bool CanExecute(Profile profile)
        {
            return profile.Type == ProfileType.Employee;
        }

        protected override void FillDraft(RegisterProcurationCommandViewDTO draft, Profile profile)
        {
            draft.ParseProcurationQuery = _parseProcurationHandler.GetDrafts(profile).SingleWhenOnly();
            // All returns true for an empty collection, so an employee with no signatures, or only
            // individual ones, is told a signature is needed.
            draft.NeedDigitalSignature = profile.RealEmployee.DigitalSignatures.All(x => x.CertificateOwner != DigitalSignatureCertificateOwner.Organization);
        }

        private async Task ValidateSignature(Procuration procuration, Stream procurationStream, 
            System.Guid signatureFileId, CancellationToken ct)
        {
            // With validation disabled, the signature file is not even downloaded.
            if (_config.DisableValidation)
                return;

            var signatureFile = await _attachmentService.Download(signatureFileId, ct);

            await using (signatureFile.FileStream)
            {
                var options = new VerifySignatureOptions
                {
                    CheckFullChain = false
                };

                var validationResult = await _cryptoService.VerifyDetachedSignature(procurationStream, signatureFile.FileStream, options, ct);

                // Any stops at the first matching signer, so one suitable certificate among
                // several signers is enough.
                if (!validationResult.IsValid ||
                    !validationResult.SignersCertificates.Any(x => IsValidCertificate(procuration, x)))
                    throw new ValidationException("Подпись не соответствует документу доверенности");
            }
        }

        /// <summary>
        /// Every failed check logs a debug message and returns false. Messages are logged inside a
        /// scope carrying the signer's full name, so several signers can be told apart.
        /// </summary>
        private bool IsValidCertificate(Procuration procuration, CertificateInfo certificateInfo)
        {
            using var _ = _logger.BeginScope("{CertificateInfoPerson}", certificateInfo.Person.FullName);

            // Both bounds are inclusive. A certificate that becomes valid on the issue date, or
            // expires on it, passes; one that starts the day after fails.
            if (certificateInfo.ValidFromUtc.Date > procuration.IssueDate)
            {
                _logger.LogDebug("Certificate validation failed. Certificate ValidFromUtc.Date: {ValidFromUtc} > Procuration IssueDate: {IssueDate}",
                    certificateInfo.ValidFromUtc.Date, procuration.IssueDate);

                return false;
            }

            if (certificateInfo.ValidToUtc.Date < procuration.IssueDate)
            {
                _logger.LogDebug("Certificate validation failed. Certificate ValidToUtc.Date: {ValidFromUtc} < Procuration IssueDate: {IssueDate}",
                    certificateInfo.ValidToUtc.Date, procuration.IssueDate);

                return false;
            }

            // Individual certificates are always rejected here: the signer must sign on behalf of
            // an organization.
            if (certificateInfo.IsIndividual || certificateInfo.Organization is null)
            {
                if (certificateInfo.IsIndividual)
                    _logger.LogDebug("Certificate validation failed. Certificate is individual");

                if (certificateInfo.Organization is null)
                    _logger.LogDebug("Certificate validation failed. Certificate has no organization!");

                return false;
            }

            var granter = procuration.Granter;
            var granterFullName = granter.GetFullName();

            // The name comparison is case-insensitive under the current culture.
            if (!certificateInfo.Person.FullName.Equals(granterFullName, System.StringComparison.CurrentCultureIgnoreCase))
            {
                _logger.LogDebug("Certificate validation failed. Can't match full name to {granterFullName}", granterFullName);
                return false;
            }

            // SNILS and INN must match exactly, with no trimming or case folding.
            if (certificateInfo.Person.Snils != granter.Snils)
            {
                _logger.LogDebug("Certificate validation failed. Snils values are not equal: certificate {snils1}, granter {snils2}", certificateInfo.Person.Snils, granter.Snils);
                return false;
            }

            var granterOrganization = procuration.GranterOrganization;

            if (certificateInfo.Organization.Inn != granterOrganization.Inn)
            {
                _logger.LogDebug("Certificate validation failed. Organization INN values are not equal: certificate {inn1}, granter {inn2}", certificateInfo.Organization.Inn, granterOrganization.Inn);
                return false;
            }

            return true;
        }
    }
}

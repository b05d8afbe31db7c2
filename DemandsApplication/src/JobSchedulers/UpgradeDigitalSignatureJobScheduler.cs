/*
 * Queues background work that upgrades a document's CAdES approval signature to CAdES-T by
 * timestamping it through the crypto service with the configured TSP server. The signature is read
 * and upgraded outside any transaction. The document is then reloaded, bypassing the cache, inside
 * a document transaction, and the original signature is found again by value before the base64
 * result is written. If the signature changed in the meantime, a warning is logged and the
 * document is left as it is.
 */
using Demands.Core.Data;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Model;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Cryptography;
using Demands.Services.Jobs;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Demands.Application.JobSchedulers
{
    public class UpgradeDigitalSignatureJobScheduler : JobScheduler<UpgradeDigitalSignatureJob>
    {
        protected override void Schedule(IEnumerable<UpgradeDigitalSignatureJob> jobs)
        {
            foreach (var job in jobs)
            {
                // Each job gets its own queued call at normal priority, and the lambda captures
                // that iteration's job.
                JobStorage.ScheduleJob(() => ExecuteUpgradeDigitalSignatureJob(job), JobPriority.NORMAL);
            }
        }


        private ICryptoService _cryptoService;
        private IDocumentService _documentService;
        private Core.Configurations.DigitalSignatureConfiguration _config;
        private ILogger _logger;

        private async Task ExecuteUpgradeDigitalSignatureJob(UpgradeDigitalSignatureJob job)
        {
            var documentId = job.DocumentId;
            // Null when no approval carries a digital signature of type Cades, so the job ends
            // without change.
            DigitalSignature signatureToUpgrade = await GetDigitalSignatureToUpgrade(documentId);
            if (signatureToUpgrade == null)
            {
                // Nothing to upgrade here
                return;
            }

            // The timestamping call runs before the transaction opens.
            var upgradedSignatureValue = await GetCadesTSignature(signatureToUpgrade);

            await _documentService.ExecuteTransaction(documentId, async () =>
            {
                // The fresh read bypasses the cache so the match below sees the current stored
                // signatures.
                var document = await _documentService.GetBypassCache(documentId);

                // Signatures are matched by their original value, which detects a signature
                // replaced since the first read.
                var currentDocumentDigitalSignature = document.Approvement.Select(x => x.Signature?.Digital)
                    .FirstOrDefault(x => x?.Value == signatureToUpgrade.Value);
                if (currentDocumentDigitalSignature == null)
                {
                    _logger.LogWarning("Document signature has changed");
                    // The document is returned unchanged.
                    return document;
                }

                currentDocumentDigitalSignature.Value = upgradedSignatureValue;
                // Once the type is CadesT, GetDigitalSignatureToUpgrade no longer selects this
                // signature, so a repeated job finds nothing to do.
                currentDocumentDigitalSignature.SignatureType = DigitalSignatureType.CadesT;

                DocumentStorage.Update(document);

                return document;
            });
        }


        private async Task<DigitalSignature> GetDigitalSignatureToUpgrade(Guid documentId)
        {
            // Takes the first approval in list order whose digital signature is of type Cades.
            return (await _documentService.Get(documentId)).Approvement
                .Where(x => x.Signature?.Digital != null)
                .Select(x => x.Signature.Digital)
                .Where(x => x.SignatureType == DigitalSignatureType.Cades)
                .FirstOrDefault();
        }

        public async Task<string> GetCadesTSignature(DigitalSignature signature)
        {
            var digitalSignatureBytes = signature.GetBytes();
            digitalSignatureBytes = await _cryptoService.UpgradeSignatureToCadesT(digitalSignatureBytes, _config.TSPServer);

            // The upgraded bytes are stored as base64 text in the signature's Value.
            var upgradedSignatureValue = System.Convert.ToBase64String(digitalSignatureBytes);
            return upgradedSignatureValue;
        }

        public UpgradeDigitalSignatureJobScheduler(ICryptoService cryptoService, IDocumentService documentService, Core.Configurations.DigitalSignatureConfiguration config, ILogger<UpgradeDigitalSignatureJobScheduler> logger)
        {
            _cryptoService = cryptoService;
            _documentService = documentService;
            _config = config;
            _logger = logger;
        }
    }
}

/*
 * Handles the mobile download query for orders. It accepts only documents whose mobile DTO is an
 * OrderMobileDTO and always marks the draft to carry a stamp. The document's "Registration" and
 * "WetSignatureRatificationCollection" implementation slots decide whether the scan is downloaded,
 * whether options are hidden, and who may add a verification. Printable attachments exclude the
 * wet-signature acquaintance attachment when the order identifies one. FillDraft and
 * GetPrintableAttachments cast the DTO to OrderMobileDTO without checking, so they need a document
 * that CanExecute would accept.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Mobile.DTO.Documents.Orders;
using Demands.Mobile.DTO.Queries;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Templates;

namespace Demands.Application.Mobile.QueryHandlers
{
    public class DownloadOrderQueryMobileHandler : DownloadDocumentQueryMobileHandler<DownloadOrderQueryMobileDTO>
    {
        public DownloadOrderQueryMobileHandler(
            IDocumentService documentService, 
            IUserService userService, 
            IAttachmentVerifier attachmentVerifier, 
            IAttachmentService attachmentService, 
            ScratchService scratchService, 
            ITemplateRenderer templateRenderer, 
            DocumentPartResolver partProvider, 
            Core.Configurations.WatermarkConfiguration config,
            IWatermarkOverlayService watermarkOverlayService,
            IPdfService pdfService)
            : base(
                  documentService,
                  userService,
                  attachmentVerifier,
                  attachmentService,
                  scratchService,
                  templateRenderer,
                  partProvider,
                  config,
                  watermarkOverlayService)
        {
        }

        protected override bool CanExecute(Document document, Profile profile)
        {
            if (!base.CanExecute(document, profile)) return false;

            return document.ToMobileDTO() is OrderMobileDTO;
        }

        protected override void FillDraft(DownloadOrderQueryMobileDTO draft, Document document, Profile profile)
        {
            base.FillDraft(draft, document, profile);
            // The cast throws InvalidCastException if the document's DTO is not an order.
            var orderDto = (OrderMobileDTO)document.ToMobileDTO();
            draft.AddStamp = true;
            // With no registration slot, the null-conditional yields null, which is not equal to
            // Finished, so options stay visible. Options are hidden only when registration is
            // Finished and the order already has a number.
            draft.HideOptions = GetRegistrationSlot(document)?.ImplementationState == ImplementationState.Finished && orderDto.OrderNumber != null;
        }

        protected override bool ShouldDownloadScan(Document document, Profile profile)
        {
            var registrationSlot = GetRegistrationSlot(document);

            return registrationSlot != null
                && registrationSlot.ImplementationState == ImplementationState.Finished;
        }

        protected override bool CanAddVerificationInternal(Document document, Profile profile)
        {
            var ratificationSlot = GetWetSignatureRatificationCollectionSlot(document);

            // Membership in the ratification slot grants verification on its own, before the
            // registration slot is checked.
            if (ratificationSlot != null && ratificationSlot.HasMember(profile.Appointment)) return true;

            var registrationSlot = GetRegistrationSlot(document);

            // Otherwise a registration slot must exist, and either the profile's appointment is a
            // member of it or registration is Finished.
            return registrationSlot != null
                && (registrationSlot.HasMember(profile.Appointment) || registrationSlot.ImplementationState == ImplementationState.Finished);
        }

        protected override IReadOnlyCollection<Attachment> GetPrintableAttachments(Document document)
        {
            var orderDto = (OrderMobileDTO)document.ToMobileDTO();

            // The lookup searches GetAllAttachments(true), and SingleOrDefault throws if more than
            // one attachment has the matching id.
            var wetSignatureAcquaintanceAttachment = document.GetAllAttachments(true)
                .SingleOrDefault(x => x.Id == orderDto.WetSignatureAcquaintanceAttachmentId);

            if (wetSignatureAcquaintanceAttachment != null)
            {
                // The exclusion is applied to document.Attachments and produces a new list,
                // leaving the document's own collection unchanged.
                return document.Attachments.Where(x => x.Id != wetSignatureAcquaintanceAttachment.Id).ToList();
            }

            return document.Attachments;
        }

        /// <summary>
        /// Returns null when no slot has this purpose and throws if several do; the same holds for
        /// the ratification lookup below.
        /// </summary>
        private static ImplementationSlot GetRegistrationSlot(Core.Model.Documents.Document document)
        {
            return document.Implementation.SingleOrDefault(x => x.Purpose == "Registration");
        }

        private static ImplementationSlot GetWetSignatureRatificationCollectionSlot(Core.Model.Documents.Document document)
        {
            return document.Implementation.SingleOrDefault(x => x.Purpose == "WetSignatureRatificationCollection");
        }
    }
}

/*
 * Maps implementation signature slots to mobile DTOs, adding flags and values computed for the
 * current Profile. Subclasses supply GetSlot to pull the ImplementationSlot out of their own slot
 * type. Each resolver calls it and falls back to null or false when the slot or its document is
 * absent. The edit flag asks the document service for the edit command action before it looks at
 * that command's drafts.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Signatures.Implementations;
using Demands.Services;
using Demands.Services.Extensions;
using System;
using System.Linq;

namespace Demands.Core.Converters.Mobile.Signature.ImplementationTasks
{
    public abstract class BaseImplementationSlotMobileDTOConverter<TSlot, TSlotMobileDTO> : AutomapperMobileDTOConverter<TSlot, TSlotMobileDTO>
        where TSlot : ISignatureSlot
        where TSlotMobileDTO : BaseImplementationSlotMobileDTO
    {
        /// <summary>
        /// May return null; every resolver below checks for that before using the slot.
        /// </summary>
        protected abstract Func<TSlot, ImplementationSlot> GetSlot { get; }

        /// <summary>
        /// Fetched from the service locator on each access rather than held in a field.
        /// </summary>
        private static IDocumentService DocumentService => Service<IDocumentService>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<TSlot, TSlotMobileDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.IsEdited, (x) => x.MapFrom(GetIsEdited));
            config.ForMember(x => x.IsDeadlineExpired, (x) => x.MapFrom(GetIsDeadlineExpired));
            config.ForMember(x => x.IsPredeadlineExpired, (x) => x.MapFrom(GetIsPredeadlineExpired));
            config.ForMember(x => x.Deadline, (x) => x.MapFrom(GetDeadline));
            config.ForMember(x => x.PersonalComment, (x) => x.MapFrom(GetPersonalComment));
        }

        /// <summary>
        /// Prefers the earliest deadline among the current appointment's delegations and falls back
        /// to the slot's own deadline. For example, delegation deadlines of day 5, none and day 3
        /// give day 3.
        /// </summary>
        private DateTime? GetDeadline(TSlot signature, TSlotMobileDTO a)
        {
            var slot = GetSlot(signature);
            if (slot == null)
                return null;

            if (slot.Document != null)
            {
                var appn = slot.GetDelegations(Profile.Appointment);
                // The Any check ensures Min sees at least one real deadline; Min over nullable
                // values skips the empty ones.
                if (appn.Any(x => x.Deadline.HasValue))
                    return appn.Min(x => x.Deadline);
            }

            return slot.Deadline;
        }

        /// <summary>
        /// True only when the profile has an executable edit command for the document and a draft
        /// of that command exists for this slot.
        /// </summary>
        private bool GetIsEdited(TSlot signature, TSlotMobileDTO a)
        {
            var slot = GetSlot(signature);
            if (slot?.Document == null)
                return false;

            var action = DocumentService.GetActionFor<EditImplementationSlotDocumentCommand>(slot.Document, Profile);
            if (action == null)
                return false;
            if (!action.CanExecute(slot.Document, Profile))
                return false;

            // Drafts are matched by slot id, so drafts for other slots of the same document do not
            // count.
            return slot.Document.GetCommandDrafts<EditImplementationSlotDocumentCommand>(Profile).Any(x => x.Slot.Id == slot.Id);
        }

        /// <summary>
        /// Both expiry flags defer to the document, passing the slot and the current appointment.
        /// </summary>
        private bool GetIsDeadlineExpired(TSlot signature, TSlotMobileDTO a)
        {
            var slot = GetSlot(signature);
            if (slot?.Document == null)
                return false;
            var result = slot.Document.IsDeadlineExpired(slot, Profile.Appointment, false);
            return result;
        }

        private bool GetIsPredeadlineExpired(TSlot signature, TSlotMobileDTO a)
        {
            var slot = GetSlot(signature);
            if (slot?.Document == null)
                return false;
            var result = slot.Document.IsPredeadlineExpired(slot, Profile.Appointment, false);
            return result;
        }

        /// <summary>
        /// Hook for subclasses; the default leaves PersonalComment null.
        /// </summary>
        protected virtual string GetPersonalComment(TSlot signature, TSlotMobileDTO a)
        {
            return null;
        }

    }
}

/*
 * Document command input bound to SetDeadlineDocumentCommand, carrying an implementation slot, an
 * implementation delegation and a new deadline that may be null.
 */
using System;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command
{
    public class SetDeadlineDocumentCommandViewDTO : DocumentCommandViewDTO<SetDeadlineDocumentCommand>
    {
        public ImplementationSlotViewDTO ImplementationSlot { get; set; }

        public ImplementationDelegationViewDTO ImplementationDelegation { get; set; }

        public DateTime? NewDeadline { get; set; }
    }
}

/*
 * Document command input bound to RejectDeadlinePostponementDocumentCommand, carrying an
 * implementation slot, an implementation delegation and a comment; the Comment property satisfies
 * IHaveComment.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command
{
    public class RejectDeadlinePostponementDocumentCommandViewDTO : DocumentCommandViewDTO<RejectDeadlinePostponementDocumentCommand>, IHaveComment
    {
        public ImplementationSlotViewDTO ImplementationSlot { get; set; }

        public ImplementationDelegationViewDTO ImplementationDelegation { get; set; }

        public string Comment { get; set; }
    }
}

/*
 * Holds view data for a document command typed by AcceptDeadlinePostponementDocumentCommand,
 * adding an implementation slot, a delegation and a free-text comment to what the generic base
 * type carries.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command;

/// <summary>
/// Implements IHaveComment through the Comment property.
/// </summary>
public class AcceptDeadlinePostponementDocumentCommandViewDTO : DocumentCommandViewDTO<AcceptDeadlinePostponementDocumentCommand>, IHaveComment
{
    public ImplementationSlotViewDTO ImplementationSlot { get; set; }

    public ImplementationDelegationViewDTO ImplementationDelegation { get; set; }

    public string Comment { get; set; }
}

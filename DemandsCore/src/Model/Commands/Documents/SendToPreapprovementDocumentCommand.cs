using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>An approver asks appointments to pre-approve before he decides.</summary>
public class SendToPreapprovementDocumentCommand : DocumentCommand
{
    /// <summary>One appointment asked to pre-approve, with the approver's comment to him.</summary>
    public class Preapprover
    {
        public Appointment Appointment { get; set; }

        public string Comment { get; set; }
    }

    public SendToPreapprovementDocumentCommand()
    {
        Preapprovers = new();
    }

    public ApprovementSlot ApprovementSlot { get; set; }

    public List<Preapprover> Preapprovers { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<PreapprovementSlot> AddedPreapprovementSlots { get; set; } = new();

    public List<PreapprovementSlot> RemovedPreapprovementSlots { get; set; } = new();
}

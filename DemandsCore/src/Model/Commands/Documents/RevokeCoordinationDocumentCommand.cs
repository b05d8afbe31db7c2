using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Revokes the coordination from coordinators.</summary>
public class RevokeCoordinationDocumentCommand : DocumentCommand
{
    public RevokeCoordinationDocumentCommand()
    {
        Coordinators = new();
    }

    public List<Appointment> Coordinators { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<EmpowermentSlot> RevokedSlots { get; set; } = new();
}

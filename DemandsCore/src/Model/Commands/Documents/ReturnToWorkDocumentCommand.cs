using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Returns an implemented slot to work.</summary>
public class ReturnToWorkDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public string Comment { get; set; }
}

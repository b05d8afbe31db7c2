using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>The implementor takes an implementation slot in work.</summary>
public class TakeInWorkDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }
}

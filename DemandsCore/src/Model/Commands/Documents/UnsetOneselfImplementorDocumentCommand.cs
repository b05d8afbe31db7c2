using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>The user removes himself from the implementors.</summary>
public class UnsetOneselfImplementorDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public string Comment { get; set; }
}

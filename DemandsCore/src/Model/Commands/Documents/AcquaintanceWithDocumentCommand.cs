using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Marks an acquaintance slot as acquainted.</summary>
public class AcquaintanceWithDocumentCommand : DocumentCommand
{
    public AcquaintanceSlot Slot { get; set; }

    public string Comment { get; set; }
}

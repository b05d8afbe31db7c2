using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

public interface ISetResponsiblesDocumentAction
{
    /// <summary>Prepares the blank for handing on the implementation slot (who delegates, the current responsibles).</summary>
    void FillBlank(SetResponsiblesDocumentCommand command, ImplementationSlot slot);
}

using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Links a request document (the command's document) with the document that answers it.</summary>
public class SetAnswerDocumentCommand : DocumentCommand
{
    public Document Answer { get; set; }
}

using Demands.Core.Model.Commands;

namespace Demands.Core.CommandPattern;

/// <summary>Runs after an action (or another trigger) of a document type, when it applies.</summary>
public interface IDocumentTrigger
{
    bool CanExecute(IDocumentCommand command);

    Task Execute(IDocumentCommand command);
}

using Demands.Core.CommandPattern;
using Demands.Core.Model.Commands;

namespace Demands.Services.Triggers;

/// <summary>
/// Runs after an action of a document type, for commands of type <typeparamref name="TCommand"/>
/// only.
/// </summary>
public abstract class DocumentTrigger<TCommand> : IDocumentTrigger where TCommand : class, IDocumentCommand
{
    public bool CanExecute(IDocumentCommand command) => command is TCommand typed && CanExecute(typed);

    public Task Execute(IDocumentCommand command) => ExecuteAsync((TCommand)command);

    protected virtual bool CanExecute(TCommand command) => true;

    protected abstract Task ExecuteAsync(TCommand command);
}

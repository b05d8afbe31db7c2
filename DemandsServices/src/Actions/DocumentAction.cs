using Demands.Core.CommandPattern;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;

namespace Demands.Services.Actions;

/// <summary>
/// What a document type does for commands of type <typeparamref name="TCommand"/>: a subclass
/// says who may run it (<see cref="CanExecute"/>), fills a blank for the client, checks a filled
/// command and applies it to the document.
/// </summary>
public abstract class DocumentAction<TCommand> : IDocumentAction where TCommand : DocumentCommand, new()
{
    public Type CommandType => typeof(TCommand);

    public abstract bool CanExecute(Document document, Profile profile);

    /// <summary>
    /// The profile's saved drafts of the command when asked for and there are any; otherwise one
    /// fresh blank filled by <see cref="FillBlank(TCommand)"/>.
    /// </summary>
    public virtual IEnumerable<DocumentCommand> CreateBlanks(Document document, Profile profile, bool useDrafts)
    {
        if (useDrafts)
        {
            var drafts = document.GetCommandDrafts<TCommand>(profile);
            if (drafts.Count > 0)
                return drafts;
        }

        var blank = new TCommand { Document = document, Profile = profile };
        FillBlank(blank);
        return new DocumentCommand[] { blank };
    }

    /// <summary>Sets the values a fresh blank starts with.</summary>
    protected virtual void FillBlank(TCommand command)
    {
    }

    public Task ValidateAsync(DocumentCommand command) => ValidateAsync(Cast(command));

    public Task ExecuteAsync(DocumentCommand command) => ExecuteAsync(Cast(command));

    /// <summary>Checks the filled command; throws <see cref="ValidationException"/> when it cannot run.</summary>
    protected virtual Task ValidateAsync(TCommand command)
    {
        Validate(command);
        return Task.CompletedTask;
    }

    protected virtual void Validate(TCommand command)
    {
    }

    protected virtual Task ExecuteAsync(TCommand command)
    {
        Execute(command);
        return Task.CompletedTask;
    }

    protected virtual void Execute(TCommand command)
    {
    }

    protected static void Require(bool condition, string message)
    {
        if (!condition)
            throw new ValidationException(message);
    }

    private static TCommand Cast(DocumentCommand command) =>
        command as TCommand ?? throw new ArgumentException(
            $"Действие над командами {typeof(TCommand).Name} получило команду {command?.GetType().Name}", nameof(command));

    public override string ToString() => GetType().Name;
}

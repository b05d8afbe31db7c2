using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Core.CommandPattern;

/// <summary>
/// What a document type does for one command type: offers blanks of the command, says whether a
/// profile may run it, checks a filled command and applies it to the document.
/// </summary>
public interface IDocumentAction
{
    /// <summary>The command type the action handles.</summary>
    Type CommandType { get; }

    /// <summary>
    /// Blank commands the profile may fill in; with <paramref name="useDrafts"/> the profile's saved
    /// drafts of the command take the place of fresh blanks.
    /// </summary>
    IEnumerable<DocumentCommand> CreateBlanks(Document document, Profile profile, bool useDrafts);

    bool CanExecute(Document document, Profile profile);

    Task ValidateAsync(DocumentCommand command);

    Task ExecuteAsync(DocumentCommand command);
}

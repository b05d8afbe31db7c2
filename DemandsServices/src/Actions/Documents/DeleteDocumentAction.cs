/*
 * Marks the author's draft or new document as deleted, but only while none of its approval slots
 * has started.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>The author deletes a draft nobody else has seen.</summary>
public class DeleteDocumentAction : DocumentAction<DeleteDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        document.State is DocumentState.Draft or DocumentState.New
        && document.Approvement.All(x => !x.IsStarted())
        && DocumentWorkflow.IsAuthor(document, profile);

    /// <summary>
    /// Only the state changes; the slots and attachments stay on the document.
    /// </summary>
    protected override void Execute(DeleteDocumentCommand command) =>
        command.Document.State = DocumentState.Deleted;
}

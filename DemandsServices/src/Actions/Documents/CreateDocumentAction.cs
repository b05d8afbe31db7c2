using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// Stores a new draft: only a profile allowed to create documents, on a draft nobody has worked
/// on yet. The draft gets its number now: every stored document has one.
/// </summary>
public class CreateDocumentAction(DocumentNumberProvider numberProvider) : EditBaseDocumentAction<CreateDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        document.State is DocumentState.Draft or DocumentState.New
        && document.History.Count == 0
        && DocumentWorkflow.HasPermission(profile, ProfilePermission.CreateDocument);

    protected override void Execute(CreateDocumentCommand command)
    {
        var document = command.Document;
        document.AuthorProfile ??= command.Profile;
        document.Number ??= numberProvider.GetNewNumber();
        document.CreateDate = document.CreateDate == default ? SystemTime.Now : document.CreateDate;
        document.State = DocumentState.Draft;
        base.Execute(command);
    }
}

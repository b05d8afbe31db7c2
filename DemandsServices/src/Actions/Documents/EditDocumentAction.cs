using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>The author changes his document while it is a draft or returned to him for correction.</summary>
public class EditDocumentAction : EditBaseDocumentAction<EditDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        DocumentWorkflow.IsDraftOrEditing(document) && document.History.Count > 0 && DocumentWorkflow.IsAuthor(document, profile);
}

using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// The edit form of a new document of the prototype's type, filled from the prototype: its title,
/// text, custom fields, outer approvers and receivers. Offered to a profile that may create
/// documents of the type.
/// </summary>
public class GetPrototypeBlankDocumentQueryViewHandler : DocumentQueryViewHandler<GetPrototypeBlankQueryViewDTO, Document>
{
    private readonly DocumentRequestViewService _documentRequestViewService;

    public GetPrototypeBlankDocumentQueryViewHandler(IDocumentService documentService, IUserService userService,
        DocumentRequestViewService documentRequestViewService)
        : base(documentService, userService)
    {
        _documentRequestViewService = documentRequestViewService;
    }

    protected override bool CanExecute(Document document, Profile profile) => document.Type.CanCreateDocument(profile);

    protected override async Task<object> ExecuteAsync(GetPrototypeBlankQueryViewDTO query, Document prototype, CancellationToken ct)
    {
        var draft = prototype.Type.SafeCreateDraft(User.Profile);
        draft.Title = prototype.Title;
        draft.Text = prototype.Text;
        foreach (var (key, value) in prototype.CustomFields)
            draft.CustomFields[key] = value;
        foreach (var slot in prototype.GetOuterApprovementSlots())
            draft.AddOuterApprovementSlot(slot.Owner);
        foreach (var slot in prototype.GetReceiverApprovementSlots())
            draft.AddReceiverApprovementSlot(slot.Owner);

        return await _documentRequestViewService.GetBlankAsync(draft);
    }
}

/*
 * The query is gated on the document type's edit action in CanExecute. ExecuteAsync hands the same
 * stored document unchanged to DocumentRequestViewService, which builds the blank.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers;

/// <summary>The edit form of a stored document, offered to a profile the type's edit action allows.</summary>
public class GetEditBlankDocumentQueryViewHandler : DocumentQueryViewHandler<GetEditBlankQueryViewDTO, Document>
{
    private readonly DocumentRequestViewService _documentRequestViewService;

    public GetEditBlankDocumentQueryViewHandler(IDocumentService documentService, IUserService userService,
        DocumentRequestViewService documentRequestViewService)
        : base(documentService, userService)
    {
        _documentRequestViewService = documentRequestViewService;
    }

    /// <summary>
    /// A type with no edit action gives null, and the == true comparison turns that into false.
    /// Such documents are never offered an edit form here.
    /// </summary>
    protected override bool CanExecute(Document document, Profile profile)
        => document.Type.EditAction?.CanExecute(document, profile) == true;

    protected override async Task<object> ExecuteAsync(GetEditBlankQueryViewDTO query, Document document, CancellationToken ct)
        => await _documentRequestViewService.GetBlankAsync(document);
}

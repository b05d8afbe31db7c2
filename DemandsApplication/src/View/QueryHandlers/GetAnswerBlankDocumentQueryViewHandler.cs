/*
 * Builds a ready-to-fill draft answer to an existing request document and returns it as a view
 * blank. CanExecute lets the handler run only when the profile may create documents of the type
 * returned by Demand() and a receiver can be found for the request. ExecuteAsync then creates that
 * draft, adds approval and implementation slots, links it back to the request and passes it to
 * DocumentRequestViewService. Both steps use GetReceiver, so they pick the same receiver.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Types;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// Обработчик запроса готовой формы для создания ответа на документ
/// </summary>
public class GetAnswerBlankDocumentQueryViewHandler : DocumentQueryViewHandler<GetAnswerBlankQueryViewDTO, Document>
{
    private readonly DocumentRequestViewService _documentRequestViewService;
    private readonly IDocumentTypeProvider _documentTypeProvider;

    public GetAnswerBlankDocumentQueryViewHandler(IDocumentService documentService,
        IUserService userService, DocumentRequestViewService documentRequestViewService,
        IDocumentTypeProvider documentTypeProvider)
        : base(documentService, userService)
    {
        _documentRequestViewService = documentRequestViewService;
        _documentTypeProvider = documentTypeProvider;
    }

    protected override bool CanExecute(Document document, Core.Model.Profiles.Profile profile)
    {
        var receiver = GetReceiver(document);
        return _documentTypeProvider.Demand().CanCreateDocument(profile) && receiver is not null;
    }

    protected override async Task<object> ExecuteAsync(GetAnswerBlankQueryViewDTO query, Document request,
        CancellationToken ct)
    {
        // Resolves the acting profile from the request, with an access check for the current user,
        // before anything is created.
        var profile = request.GetProfileAndEnsureAccess(User);
        var answerDocument = _documentTypeProvider.Demand().CreateDraft(profile);

        answerDocument.Title = $"Ответ на документ {request.Number}";

        var receiver = GetReceiver(request);

        // The implementation slot is attached to the receiver's approval slot, so these two calls
        // must run in this order.
        var approvementSlot = answerDocument.AddReceiverApprovementSlot(receiver);
        answerDocument.AddImplementationSlot(approvementSlot);
        // A top manager gets no inner chief slot. Otherwise the chief is the boss of the operation
        // unit for internal requests and of the ordinary unit for all others, the same rule
        // GetReceiver uses.
        if (!profile.Appointment.IsTopManager())
        {
            var innerChief = request.IsInternal()
                ? profile.Appointment.OperationOrgUnit.BossAppointment
                : profile.Appointment.OrgUnit.BossAppointment;
            answerDocument.SetInnerChiefApprovementSlot(innerChief);
        }

        answerDocument.Request = new Core.Model.DocumentInfo
        {
            Id = request.Id,
            Type = request.Type,
            Number = request.Number
        };

        return await _documentRequestViewService.GetBlankAsync(answerDocument);
    }

    /// <summary>
    /// The request author's own appointment is the receiver when it is a top manager. Otherwise the
    /// receiver is a unit boss chosen by the internal or non-internal rule, and it may be null,
    /// which CanExecute rejects.
    /// </summary>
    private Core.Model.Organization.Appointment GetReceiver(Document document)
    {
        var documentAuthorAppointment = document.AuthorProfile.Appointment;
        if (documentAuthorAppointment.IsTopManager())
        {
            return documentAuthorAppointment;
        }

        return document.IsInternal()
            ? documentAuthorAppointment.OperationOrgUnit.BossAppointment
            : documentAuthorAppointment.OrgUnit.BossAppointment;
    }
}

/*
 * Extends the generic document details view for multicast announcements by rewriting one custom
 * field with a readable description of who receives the announcement. The base handler builds the
 * details first, and this override then replaces the receivers entry using the org unit service
 * and the text formatter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils;

namespace Demands.Application.View.QueryHandlers;

public class GetDetailsMulticastAnnouncementQueryViewHandler : GetDetailsDocumentQueryViewHandler<MulticastAnnouncement>
{
    private readonly IOrgUnitService _orgUnitService;
    private readonly IOrgTextFormatter _orgText;

    protected override DocumentDetailsViewDTO Execute(GetDetailsDocumentQueryViewDTO query,
        MulticastAnnouncement multicastAnnouncement,
        Core.Model.DocumentDetails details)
    {
        DocumentDetailsViewDTO item = base.Execute(query, multicastAnnouncement, details);
        // If the receiver units include the root unit, the whole list collapses to a single fixed
        // phrase meaning all units; otherwise the formatter groups the names of the listed units.
        var receiversOrgUnitsName = multicastAnnouncement.ReceiversOrgUnits.Contains(_orgUnitService.GetRoot())
            ? new List<string>()
            {
                "во все подразделения"
            }
            : _orgText.GetOrgUnitNameGroups(multicastAnnouncement.ReceiversOrgUnits);
        // Removing first lets Add store the new list even when the base step already filled this
        // key.
        item.Document.CustomFields.Remove("multicastAnnouncementReceivers");
        item.Document.CustomFields.Add("multicastAnnouncementReceivers", receiversOrgUnitsName);
        return item;
    }

    public GetDetailsMulticastAnnouncementQueryViewHandler(IDocumentService documentService, IUserService userService,
        ISignatureSlotListViewService signatureSlotListService, IDiscussionService discussionService,
        ScratchViewService scratchService,
        DocumentRequestViewService documentRequestService, IOrgUnitService orgUnitService, IOrgTextFormatter orgText)
        : base(
            documentService, userService, signatureSlotListService, discussionService, scratchService,
            documentRequestService)
    {
        _orgUnitService = orgUnitService;
        _orgText = orgText;
    }
}

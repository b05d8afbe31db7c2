/*
 * Maps an expired-documents notification job to its push DTO using only the base mapping, and
 * points the message at a saved search for expired documents.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Push;
using Demands.Application.View.DTO.Settings;
using Demands.Services.Jobs.Push;
using Solo.Butler;
using Demands.Core.Converters;
using Demands.Core.Converters.View;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model;

namespace Demands.Core.Converters.View.Push
{
    public class ExpiredDocumentsMessageViewDTOConverter : PushMessageViewDTOConverter<ExpiredDocumentsNotificationJob, ExpiredDocumentsMessageViewDTO>
    {
        protected override string GetUrl(ExpiredDocumentsNotificationJob job, ExpiredDocumentsMessageViewDTO dto)
        {
            // The URL takes no data from the job or the DTO, so every such message links to the
            // same search alias.
            return DemandsConfig.SearchAliasUrlFormat.FormatWith(Application.View.DocumentSearchViewService.ExpiredDocumentsSearchAlias);
        }
    }
}

/*
 * Builds the history feed a mobile client sees for a non-draft document. Command history and
 * access history are merged and ordered newest first, then walked once. Along the way, consecutive
 * edits by the same profile collapse into the newest one, and skipped command types and access
 * events are dropped. The walk stops after the newest send-to-approvement or registration command.
 * Command entries become DTOs through ToMobileDTO, while access entries get a title and subtitles
 * built with the post-name and gender services.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Common;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Queries;
using System;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils;
using Demands.Services.PostNames;

namespace Demands.Application.Mobile.QueryHandlers
{
    public class DocumentHistoryQueryMobileHandler : DocumentQueryMobileHandler<DocumentHistoryQueryMobileDTO>
    {
        /// <summary>
        /// Used only when formatting access entries: the post name service builds the employee
        /// subtitle and the gender service inflects the action verb.
        /// </summary>
        private IGenderService genderService;
        private IPostNameService postNameService;

        public DocumentHistoryQueryMobileHandler(IDocumentService documentService, IUserService userService, IGenderService genderService, IPostNameService postNameService)
            : base(documentService, userService)
        {
            this.genderService = genderService;
            this.postNameService = postNameService;
        }

        protected override bool CanExecute(Document document, Profile profile)
        {
            // Maps the core state onto the mobile enum by member name, so Draft documents are
            // refused; a core state name with no mobile counterpart makes Enum.Parse throw.
            return Enum.Parse<Demands.Mobile.DTO.Documents.DocumentState>(document.State.ToString()) != Demands.Mobile.DTO.Documents.DocumentState.Draft;
        }

        protected override Task<object> ExecuteAsync(DocumentHistoryQueryMobileDTO query, Document document,
            DocumentDetails details, CancellationToken ct)
        {
            // The history is built synchronously, and the finished list is handed back through
            // AsTask as the object result.
            return GetHistory(query, details).AsTask<object>();
        }
        
        /// <summary>
        /// Matched by exact runtime type in TryConvert, so subclasses of these commands are not
        /// skipped.
        /// </summary>
        private static readonly HashSet<Type> SkipDocumentHistoryCommandTypes = new()
        {
            typeof(AddToControlDocumentCommand),
            typeof(RemoveFromControlDocumentCommand)
        };

        private static readonly HashSet<DocumentAccessEvent> SkipDocumentHistoryAccessEvents = new()
        {
            DocumentAccessEvent.LoadForEdit
        };

        private List<DocumentHistoryItemMobileDTO> GetHistory(DocumentHistoryQueryMobileDTO query, DocumentDetails details)
        {
            // Union also drops items that compare equal, and the descending sort by Time puts the
            // newest first, which both the edit aggregation and the early stop rely on.
            var historyItems = details.Document.History.Cast<IHistoryItem>().Union(details.AccessHistory).OrderByDescending(x => x.Time).ToList();

            var result = new List<DocumentHistoryItemMobileDTO>();
            IHistoryItem prevHistoryItem = null;

            foreach (var historyItem in historyItems)
            {
                // An aggregated item is dropped without becoming prevHistoryItem, so every edit in
                // a same-profile run is compared with the newest one, and only that one is shown.
                if (!CanAggregate(historyItem, prevHistoryItem))
                {
                    if (TryConvert(out var dto, historyItem))
                    {
                        result.Add(dto);
                    }

                    // The stop check runs after the add, so the approval or registration entry is
                    // shown if it converts and everything older is cut off. For example, newest
                    // first: Edit by A, Edit by A, Download by A, SendToApprovement, Edit. Here
                    // the first edit is kept, the second is aggregated, and the download and send
                    // are kept; the loop then ends before the last edit.
                    if (IsSendToApprovement(historyItem))
                        break;

                    // Set even when TryConvert failed, so a skipped item such as a control command
                    // still breaks a run of edits.
                    prevHistoryItem = historyItem;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false for skipped command types, commands with no mobile form, skipped access
        /// events and any other IHistoryItem kind, and in all of these cases dto stays null.
        /// </summary>
        private bool TryConvert(out DocumentHistoryItemMobileDTO dto, IHistoryItem historyItem)
        {
            dto = null;

            if (historyItem is DocumentHistoryItem documentHistoryItem)
            {
                if (SkipDocumentHistoryCommandTypes.Contains(documentHistoryItem.Command.GetType()))
                    return false;

                // Convert yields null when ToMobileDTO gives no mobile form for the command.
                dto = Convert(documentHistoryItem);
                return dto != null;
            }

            if (historyItem is DocumentAccessHistoryItem documentAccessHistoryItem)
            {
                if (SkipDocumentHistoryAccessEvents.Contains(documentAccessHistoryItem.Event))
                    return false;

                dto = Convert(documentAccessHistoryItem);
                return true;
            }

            return false;
        }

        private DocumentHistoryItemMobileDTO Convert(DocumentHistoryItem item)
        {
            var commandItem = item.ToMobileDTO();
            return commandItem == null ? null : new DocumentHistoryItemMobileDTO
            {
                CommandItem = commandItem
            };
        }

        private DocumentHistoryItemMobileDTO Convert(DocumentAccessHistoryItem item)
        {
            var appointment = item.Profile.Appointment;
            var title = item.Profile.RealEmployee.GetFullName();
            var employee = $"{postNameService.GetFullPostNameWithOrganization(appointment, false)}, тел {StringExtensions.ToCommaSeparatedString(appointment.Employee.Phones)}";
            var action = genderService.Change("Скачал", appointment.Employee.Gender);
            // Only the two download events are formatted, and LoadForEdit is filtered out by
            // TryConvert before this point; any other event throws. Dates are formatted with the
            // current culture.
            return item.Event switch
            {
                DocumentAccessEvent.Download => new DocumentHistoryItemMobileDTO
                {
                    Title = title,
                    Subtitles = new[] { employee, $"{action} документ {item.Time:d MMMM yyyy} в {item.Time:t}" },
                    Icon = IconMobileDTO.Downloaded
                },
                DocumentAccessEvent.DownloadAttachment => new DocumentHistoryItemMobileDTO
                {
                    Title = title,
                    Subtitles = new[] { employee, $"{action} вложение {item.AttachmentName} {item.Time:d MMMM yyyy} в {item.Time:t}" },
                    Icon = IconMobileDTO.Downloaded
                },
                _ => throw new ArgumentOutOfRangeException("Event")
            };
        }

        private static bool CanAggregate(IHistoryItem historyItem, IHistoryItem previousHistoryItem)
        {
            if (previousHistoryItem == null)
                return false;

            if (historyItem.Profile.Id != previousHistoryItem.Profile.Id)
                return false;

            if (historyItem is not DocumentHistoryItem documentHistoryItem
                || previousHistoryItem is not DocumentHistoryItem documentHistoryItem2)
            {
                return false;
            }

            var commandType = documentHistoryItem.Command.GetType();

            // Both commands must be exactly EditDocumentCommand; other command pairs by the same
            // profile are never merged.
            return commandType == typeof(EditDocumentCommand) && commandType == documentHistoryItem2.Command.GetType();
        }

        private static bool IsSendToApprovement(IHistoryItem historyItem)
        {
            // Registration is treated as the same cut-off point as sending for approval.
            return historyItem is DocumentHistoryItem documentHistoryItem &&
                (documentHistoryItem.Command is SendToApprovementDocumentCommand or RegisterDocumentCommand);
        }
    }
}

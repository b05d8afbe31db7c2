/*
 * Builds a document's history feed by merging command history and access history, sorting them
 * newest first and turning them into view items. Runs of edits by the same profile collapse into
 * the newest one, and control add and remove commands and view events are left out. The walk stops
 * after the newest send-to-approval or registration command, so older entries never appear.
 * Comments in command items are then rewritten by the comment formatter, and subclasses can
 * post-filter the list through FilterHistoryItems; the sealed class fixes the document type to
 * Document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.LanguageUtils;
using Demands.Services.PostNames;

namespace Demands.Application.View.QueryHandlers
{
    public sealed class DocumentHistoryQueryViewHandler : DocumentHistoryQueryViewHandler<Document>
    {
        public DocumentHistoryQueryViewHandler(IDocumentCommentFormatter formatter, IDocumentService documentService, IUserService userService, IPostNameService postNameService, IGenderService genderService) : base(formatter, documentService, userService, postNameService, genderService)
        {
        }
    }

    public class DocumentHistoryQueryViewHandler<TDocument> : DocumentQueryViewHandler<DocumentHistoryQueryViewDTO,TDocument> where TDocument : Document
    {
        /// <summary>
        /// Matched by exact runtime type, so commands derived from these two types are not skipped.
        /// </summary>
        private static readonly
            HashSet<Type>
            SkipDocumentHistoryCommandTypes
            = new HashSet<Type>
            {
                typeof(AddToControlDocumentCommand),
                typeof(RemoveFromControlDocumentCommand)
            };

        /// <summary>
        /// View events are left out of the feed. Any access event outside this set and outside the
        /// two download events makes Convert throw.
        /// </summary>
        private static readonly
            HashSet<DocumentAccessEvent>
            SkipDocumentHistoryAccessEvents
            = new HashSet<DocumentAccessEvent>
            {
                DocumentAccessEvent.Viewed
            };

        private
            IDocumentCommentFormatter
            _formatter;

        private
            IPostNameService
            _postNameService;

        private
            IGenderService
            _genderService;

        public DocumentHistoryQueryViewHandler(
            IDocumentCommentFormatter formatter,
            IDocumentService documentService,
            IUserService userService,
            IPostNameService postNameService,
            IGenderService genderService
        ) 
            : base(documentService, userService)
        {
            _formatter = formatter;
            _postNameService = postNameService;
            _genderService = genderService;
        }

        protected override bool CanExecute(TDocument document, Profile profile)
        {
            return document.State != DocumentState.Destroyed;
        }

        protected override Task<object> ExecuteAsync(
            DocumentHistoryQueryViewDTO query,
            TDocument document,
            DocumentDetails details,
            CancellationToken ct
        )
        {
            // Comment links are added before filtering, so FilterHistoryItems receives items whose
            // comments have already been processed.
            var rawHistory = GetHistory(query, document, details);
            EnrichCommentsWithLinks(rawHistory, document);

            var processedHistory =
                FilterHistoryItems(document, rawHistory);

            return processedHistory.AsTask<object>();
        }

        private List<DocumentHistoryItemViewDTO> GetHistory(
            DocumentHistoryQueryViewDTO query,
            TDocument document,
            DocumentDetails details
        )
        {
            // Both sources share IHistoryItem, so they can be sorted together by time, newest
            // first. That order is what lets the break below drop everything older than the
            // approval item.
            var allItems = details.Document.History.Cast<IHistoryItem>()
                                  .Union(details.AccessHistory)
                                  .OrderByDescending(x => x.Time)
                                  .ToList();

            var aggregated = new List<DocumentHistoryItemViewDTO>();
            IHistoryItem previousHistoryItem = null;
            foreach (var historyItem in allItems)
            {
                // Aggregated items are skipped without updating previousHistoryItem, so the first
                // item of a run stays the comparison point. For example, edits E1 (newest), E2 and
                // E3 by one profile give only E1, since both E2 and E3 are compared with E1.
                if (CanAggregate(historyItem, previousHistoryItem))
                {
                    continue;
                }

                DocumentHistoryItemViewDTO currentDto;
                // Items that fail conversion are still checked for the stop condition and still
                // become the previous item. So a skipped control command between two edits by the
                // same profile keeps those edits from merging.
                if (TryConvert(out currentDto, historyItem))
                {
                    aggregated.Add(currentDto);
                }

                // The send-to-approval or registration item itself was already added above; only
                // items older than it are cut.
                if (IsSendToApprovement(historyItem))
                {
                    break;
                }

                previousHistoryItem = historyItem;
            }
            
            return aggregated;
        }

        /// <summary>
        /// This is a hook for subclasses; here the list is returned unchanged.
        /// </summary>
        protected virtual List<DocumentHistoryItemViewDTO> FilterHistoryItems(TDocument document, List<DocumentHistoryItemViewDTO> history)
        {
            return history;
        }

        /// <summary>
        /// Returns false with dto null for skipped command types, for skipped access events, and
        /// for any item that is neither a command item nor an access history item.
        /// </summary>
        private bool TryConvert(out DocumentHistoryItemViewDTO dto, IHistoryItem historyItem)
        {
            dto = null;
            switch (historyItem)
            {
                case DocumentHistoryItem commandHistoryItem:
                    if (SkipDocumentHistoryCommandTypes.Contains(commandHistoryItem.Command.GetType()))
                    {
                        return false;
                    }

                    dto = Convert(commandHistoryItem);
                    return true;

                case DocumentAccessHistoryItem accessHistoryItem:
                    if (SkipDocumentHistoryAccessEvents.Contains(accessHistoryItem.Event))
                    {
                        return false;
                    }

                    dto = Convert(accessHistoryItem);
                    return true;
            }

            return false;
        }

        private DocumentHistoryItemViewDTO Convert(DocumentHistoryItem item)
            => 
            new DocumentHistoryItemViewDTO
            {
                CommandItem = item.ToViewDTO()
            };

        private DocumentHistoryItemViewDTO Convert(DocumentAccessHistoryItem item)
        {
            var appointment = item.Profile.Appointment;
            var employeeFullName = item.Profile.RealEmployee.GetFullName();
            // The post name with organization, followed by the employee's phones joined by commas,
            // forms the first subtitle of both download entries.
            var employeeInfo = _postNameService.GetFullPostNameWithOrganization(appointment) + ", тел " + appointment.Employee.Phones.ToCommaSeparatedString();
            // The verb is inflected for the appointment employee's gender, while the title uses
            // the profile's real employee name.
            var action = _genderService.Change("Скачал", appointment.Employee.Gender);

            // Only the two download events are handled; any other event that reaches this point
            // throws ArgumentOutOfRangeException.
            return item.Event switch
            {
                DocumentAccessEvent.Downloaded
                    => new DocumentHistoryItemViewDTO
                    {
                        Title = employeeFullName,
                        Subtitles = new[] { employeeInfo, $"{action} документ {item.Time:d MMMM yyyy} в {item.Time:t}" },
                        Icon = IconViewDTO.Downloaded,
                    },

                DocumentAccessEvent.DownloadedAttachment
                    => new DocumentHistoryItemViewDTO
                    {
                        Title = employeeFullName,
                        Subtitles = new[] { employeeInfo, $"{action} вложение {item.AttachmentName} {item.Time:d MMMM yyyy} в {item.Time:t}" },
                        Icon = IconViewDTO.Downloaded,
                    },
                _ => throw new ArgumentOutOfRangeException(nameof(item.Event))
            };
        }

        /// <summary>
        /// Two items merge only when they come from the same profile id and both are commands of
        /// exactly the EditDocumentCommand type. The first item of the walk never merges.
        /// </summary>
        private static bool CanAggregate(IHistoryItem historyItem, IHistoryItem previousHistoryItem)
        {
            if (previousHistoryItem == null)
            {
                return false;
            }

            if (historyItem.Profile.Id != previousHistoryItem.Profile.Id)
            {
                return false;
            }

            if (historyItem is DocumentHistoryItem currentCommandHistoryItem &&
                previousHistoryItem is DocumentHistoryItem previousCommandHistoryItem)
            {
                var currentType = currentCommandHistoryItem.Command.GetType();
                return currentType == typeof(EditDocumentCommand) &&
                       currentType == previousCommandHistoryItem.Command.GetType();
            }

            return false;
        }

        private static bool IsSendToApprovement(
            IHistoryItem historyItem
        )
        {
            // These are type patterns, so derived command types also end the walk.
            return historyItem is DocumentHistoryItem documentHistoryItem
                   && documentHistoryItem.Command is (SendToApprovementDocumentCommand
                    or RegisterDocumentCommand);
        }

        private void EnrichCommentsWithLinks(
            List<DocumentHistoryItemViewDTO> items,
            Document document
        )
        {
            // Access items have no CommandItem and yield null, which fails the pattern below and
            // is passed over. Only command view DTOs that implement IHaveComment get their comment
            // replaced in place.
            IEnumerable<DocumentCommandViewDTO> commands = items.Select(x => x.CommandItem?.CommandViewDTO);
            foreach (var documentCommandViewDTO in commands)
            {
                if (documentCommandViewDTO is IHaveComment commandViewDTO)
                {
                    commandViewDTO.Comment = _formatter.Process(commandViewDTO.Comment, document);
                }
            }
        }
    }
}

/*
 * Builds the access view of a document: a list of receivers that starts with the author and
 * continues with one entry per employee in the document's employee access list, in that order.
 * Once the list exists, each receiver's subtitles get a line saying when that employee last viewed
 * the document, unless the document is secret. The handler runs for any document that is not
 * destroyed and returns its result as an already completed task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.LanguageUtils;

namespace Demands.Application.View.QueryHandlers
{
    public partial class DocumentAccessQueryViewHandler : DocumentQueryViewHandler<DocumentAccessQueryViewDTO>
    {
        protected override bool CanExecute(Document document, Profile profile)
        {
            return document.State != DocumentState.Destroyed;
        }

        private readonly
            IGenderService
            _genderService;

        protected override Task<object> ExecuteAsync(
            DocumentAccessQueryViewDTO query,
            Document document,
            DocumentDetails details,
            CancellationToken ct
            )
        {
            var receivers = new List<DocumentAccessReceiverViewDTO>
            {
                CreateAuthorReceiver(document)
            };
            document
                .GetEmployeeAccessList()
                .ForEach(x => receivers.Add(CreateAccessPermissionReceiver(x)));

            // Runs only after every receiver has been added, because it walks the finished list
            // and appends to each entry's subtitles.
            AddLastViewTimeIfPossible(receivers, details);

            return new DocumentAccessViewDTO {
                Receivers = receivers
            }.AsTask<object>();
        }

        /// <summary>
        /// Builds a phrase from the verb, inflected by the gender service for the receiver's
        /// gender, plus a suffix chosen by the access objective. Deliver and Response give the same
        /// text, and an objective not listed throws ArgumentOutOfRangeException.
        /// </summary>
        private string GetObjectivePartString(DocumentAccessPermission permission)
        {
            Gender gender = permission.ReceiverEmployee.Gender;
            switch (permission.Objective)
            {
                case DocumentAccessObjective.SendToApprovement:
                    return _genderService.Change("Получил", gender) + " на согласование";
                case DocumentAccessObjective.Deliver:
                    return _genderService.Change("Получил", gender) + " доступ";
                case DocumentAccessObjective.Acquainting:
                    return _genderService.Change("Получил", gender) + " на ознакомление";
                case DocumentAccessObjective.Performing:
                    return _genderService.Change("Получил", gender) + " на исполнение";
                case DocumentAccessObjective.Coordinating:
                    return _genderService.Change("Получил", gender) + " на координирование";
                case DocumentAccessObjective.Pre_approvement:
                    return _genderService.Change("Получил", gender) + " на предсогласование";
                case DocumentAccessObjective.Response:
                    return _genderService.Change("Получил", gender) + " доступ";
                case DocumentAccessObjective.ObservePerforming:
                    return _genderService.Change("Получил", gender) + " на контроль исполнения";
                case DocumentAccessObjective.ValidatePerforming:
                    return _genderService.Change("Получил", gender) + " на проверку исполнения";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void AddLastViewTimeIfPossible(IEnumerable<DocumentAccessReceiverViewDTO> receivers, DocumentDetails details)
        {
            // Secret documents get no view-time subtitles at all, so their receivers keep only the
            // subtitles they were created with.
            if (details.Document.SecurityClassification == SecurityClassification.Secret)
            {
                return;
            }


            // Keeps only Viewed events and maps each real employee id to its latest view time. For
            // example, views by employee 7 at 10:00 and 15:30 give 7 → 15:30. Because grouping
            // uses the real employee id, views made through different profiles of the same
            // employee count together.
            var lastViewTime = details.AccessHistory
                .Where(x => x.Event == DocumentAccessEvent.Viewed)
                .GroupBy(x => x.Profile.RealEmployee.Id)
                .ToDictionary(
                    x => x.Key, 
                    x => x.Max(i => i.Time)
                );


            foreach(var receiver in receivers)
            {
                // A receiver with no view gets a not-viewed phrase: the masculine form only when
                // Gender is Мужской, and the other form for every other value. The cast below
                // needs Subtitles to be a List<string> at runtime.
                var subtitle = lastViewTime.TryGetValue(receiver.Employee.Id, out var time)
                    ? $"Последний просмотр {time:d MMMM yyyy} в {time:t}"
                    : receiver.Employee.Gender == Gender.Мужской
                        ? "Не просматривал документ"
                        : "Не просматривала документ";

                ((List<string>)receiver.Subtitles).Add(subtitle);
            }
        }

        /// <summary>
        /// The document and user services go to the base handler; only the gender service is kept
        /// here.
        /// </summary>
        public DocumentAccessQueryViewHandler(
            IDocumentService documentService, 
            IUserService userService,
            IGenderService genderService
            )
            : base(documentService, userService)
        {
            _genderService = genderService;
        }
    }
}

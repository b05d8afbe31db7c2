/*
 * Builds the mobile list of everyone who has access to a document, with a dated subtitle line for
 * each person. ExecuteAsync puts the author entry first and then adds one entry per access
 * permission. For documents whose classification is not NORMAL, it then appends a second subtitle
 * with the last mobile view time to every entry, the author included. Subtitle lists are created
 * as List<string> because that later step casts them back to append to them. Verb forms in the
 * subtitles are adjusted to each employee's gender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Queries;
using Demands.Services;
using Demands.Services.LanguageUtils;
using Gender = Demands.Mobile.DTO.Employee.Gender;
using DocumentState = Demands.Core.Model.DocumentState;

namespace Demands.Application.Mobile.QueryHandlers
{
    /// <summary>
    /// Lists who can see a document: the author first, then each access permission. For classified
    /// documents it also shows when each receiver last viewed it on mobile.
    /// </summary>
    public class DocumentAccessQueryMobileHandler : DocumentQueryMobileHandler<DocumentAccessQueryMobileDTO>
    {
        /// <summary>
        /// Adjusts verb forms to the employee's gender. It is set only by the constructor and used
        /// by both subtitle builders.
        /// </summary>
        private readonly IGenderService _genderService;

        protected override bool CanExecute(Document document, Profile profile)
        {
            // Only deleted documents are refused.
            return document.State != DocumentState.Deleted;
        }

        /// <summary>
        /// No awaited work happens here; the finished DTO is wrapped in a completed task.
        /// </summary>
        protected override Task<object> ExecuteAsync(DocumentAccessQueryMobileDTO query, Document document, DocumentDetails details, System.Threading.CancellationToken ct)
        {
            var receivers = new List<DocumentAccessReceiverMobileDTO>
            {
                CreateAuthorReceiver(document)
            };

            // Receivers appear in the order of the access list, after the author. An employee with
            // several permissions appears once per permission.
            document.GetEmployeeAccessList()
                .ForEach(x => receivers.Add(CreateAccessPermissionReceiver(x)));

            // This must run after every receiver is added, because it appends a line to each
            // existing entry's subtitles.
            AddLastMobileTimeIfPossible(receivers, details);

            return new DocumentAccessMobileDTO
            {
                Receivers = receivers
            }.AsTask<object>();
        }

        private DocumentAccessReceiverMobileDTO CreateAuthorReceiver(Document document)
        {
            var employee = document.AuthorProfile.Employee;
            // The date pattern gives the day, the full month name and the year, then the short
            // time. Month names and time format follow the current culture.
            var creationDate = document.CreateDate;

            // Subtitles must stay a List<string>, because AddLastMobileTimeIfPossible casts to
            // that type to append to it.
            return new DocumentAccessReceiverMobileDTO
            {
                Employee = employee.ToDetailsMobileDTO(),
                Subtitles = new List<string>{ $"{_genderService.Change("Создал", employee.Gender)} документ {creationDate:d MMMM yyyy} в {creationDate:t}" }
            };
        }

        private DocumentAccessReceiverMobileDTO CreateAccessPermissionReceiver(DocumentAccessPermission permission)
        {
            var date = permission.Date;
            return new DocumentAccessReceiverMobileDTO
            {
                Employee = permission.ReceiverEmployee.ToDetailsMobileDTO(),
                Subtitles = new List<string> { $"{GetObjectivePartString(permission)} {date:d MMMM yyyy} в {date:t}" }
            };
        }

        /// <summary>
        /// Builds the gender-adjusted phrase for how the receiver got access. View and ChiefView
        /// produce the same wording. An objective not listed here throws.
        /// </summary>
        private string GetObjectivePartString(DocumentAccessPermission permission)
        {
            var gender = permission.ReceiverEmployee.Gender;

            // Each supported objective maps to a gender-adjusted verb plus a fixed phrase. For
            // example, Execution gives the verb followed by the phrase for execution.
            var operationWithGender = permission.Objective switch
            {
                DocumentAccessObjective.Agreement =>
                    $"{_genderService.Change("Получил", gender)} на согласование" ,
                DocumentAccessObjective.View =>
                    $"{_genderService.Change("Получил", gender)} доступ",
                DocumentAccessObjective.Review =>
                    $"{_genderService.Change("Получил", gender)} на ознакомление",
                DocumentAccessObjective.Execution =>
                    $"{_genderService.Change("Получил", gender)} на исполнение",
                DocumentAccessObjective.Responsible =>
                    $"{_genderService.Change("Получил", gender)} на координирование",
                DocumentAccessObjective.PreAgreement =>
                    $"{_genderService.Change("Получил", gender)} на предсогласование",
                DocumentAccessObjective.ChiefView =>
                    $"{_genderService.Change("Получил", gender)} доступ",
                DocumentAccessObjective.ResolutionControl =>
                    $"{_genderService.Change("Получил", gender)} на контроль исполнения",
                DocumentAccessObjective.ResolutionParameticRights =>
                    $"{_genderService.Change("Получил", gender)} на проверку исполнения",
                _ => throw new ArgumentOutOfRangeException()
            };

            return operationWithGender;
        }

        /// <summary>
        /// The last-view line goes on every entry, the author included. A receiver listed once per
        /// permission gets the same line on each of its entries.
        /// </summary>
        private void AddLastMobileTimeIfPossible(IEnumerable<DocumentAccessReceiverMobileDTO> receivers,
            DocumentDetails details)
        {
            // Documents with NORMAL classification get no last-view line.
            if (details.Document.SecurityClassification == SecurityClassification.NORMAL)
                return;

            // Only MOBILE_VIEW events count, and the key is the real employee behind the viewing
            // profile. For example, views at 10:00 and 12:00 by one employee keep only 12:00.
            var lastMobileViewTimeGroupedByProfileId = details.AccessHistory.Where(x
                    => x.Event == DocumentAccessEvent.MOBILE_VIEW)
                .GroupBy(x => x.Profile.RealEmployee.Id)
                .ToDictionary(x => x.Key,
                    x => x.Max(i => i.Time));

            foreach (var dtoReceiver in receivers)
            {
                // The lookup uses the DTO's employee id, which is matched against real employee
                // ids. If there is no match, the "not viewed" phrase is chosen by gender: Male
                // gets the masculine form, and any other value gets the feminine form.
                var str = lastMobileViewTimeGroupedByProfileId
                    .TryGetValue(dtoReceiver.Employee.Id, out var result)
                    ? $"Последний просмотр {result:d MMMM yyyy} в {result:t}"
                    : dtoReceiver.Employee.Gender == Gender.Male ? 
                        "Не просматривал документ" : "Не просматривала документ";
                ((List<string>)dtoReceiver.Subtitles).Add(str);
            }
        }

        /// <summary>
        /// The document and user services go to the base handler, and the gender service is kept
        /// here for subtitle text.
        /// </summary>
        public DocumentAccessQueryMobileHandler(IDocumentService documentService, IUserService userService, IGenderService genderService)
            : base(documentService, userService)
        {
            _genderService = genderService;
        }
    }
}

/*
 * Runs the side effects of a mobile client opening a document and, through an obsolete method,
 * hands out query drafts for it. OnGet marks the employee's unread history for the document as
 * read and updates counters with the same ids. It then asks every external notification provider
 * to close notifications for that document. GetQueryBlank checks the document and the user's
 * access, switches the operation profile, then returns the first draft of the requested type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Data.API;
using Demands.Services;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Documents;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Profiles;
using Demands.Core.Model;
using Demands.Common;
using DocumentState = Demands.Core.Model.DocumentState;

namespace Demands.Application.Mobile.Services
{
   public class DocumentMobileService : BaseService
   {
      private readonly Demands.Services.IDocumentService documentApi;
      private readonly Demands.Services.Public.ICounterUpdateService counterUpdateService;
      private readonly DocumentRequestMobileService documentRequestMobileService;
      private readonly IExternalNotificationServiceProvider notificationServiceProvider;

      public DocumentMobileService(Demands.Services.IDocumentService documentApi,
         Demands.Services.Public.ICounterUpdateService counterUpdateService,
         DocumentRequestMobileService documentRequestMobileService,
         IExternalNotificationServiceProvider notificationServiceProvider)
      {
         this.documentApi = documentApi;
         this.counterUpdateService = counterUpdateService;
         this.documentRequestMobileService = documentRequestMobileService;
         this.notificationServiceProvider = notificationServiceProvider;
      }

      public async Task OnGet(Guid id)
      {
         // Uses the real employee rather than the operation profile, so unread items are looked up
         // per person.
         var unreadIds = await ProfileHistoryStorage.GetUnreadIdsByDocument(User.RealEmployeeId, id);
         ProfileHistoryStorage.MarkAsRead(unreadIds);

         // Counters are updated with the same ids just marked read, keeping the counts in line
         // with the marked items.
         counterUpdateService.OnReadProfileHistoryItems(User.RealEmployee, unreadIds);

         // Select is lazy; each provider's CloseByDocumentAsync starts when WhenAll enumerates the
         // sequence.
         var tasks = notificationServiceProvider.GetAll()
             .Select(x => x.CloseByDocumentAsync(User.RealEmployee, id));
         TaskEx.WhenAll(tasks);
      }

      [Obsolete]
      public async Task<TQuery> GetQueryBlank<TQuery>(Guid documentId)
          where TQuery : class
      {
         var document = await documentApi.Get(documentId);

         // Documents in ITERATION state are treated the same as missing ones.
         if (document is null || document.State == DocumentState.ITERATION)
            throw new EntityNotFoundException();

         var profile = document.GetProfileAndEnsureAccess(User.AggregatedProfile);

         // The operation profile is set before the drafts are built from the document.
         User.SetOperationProfile(profile);

         var drafts = documentRequestMobileService.GetQueryDrafts(document);

         // Returns the first draft of type TQuery, or null when none matches.
         return drafts.OfType<TQuery>().FirstOrDefault();
      }
   }
}

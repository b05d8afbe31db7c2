/*
 * Handles a document's discussion for mobile clients: searching messages, posting a new one and
 * marking messages read. Each call first loads the document through the document service. Search
 * and SendMessage also switch the current user's operation profile, so later profile checks and
 * the returned ProfileId apply to that profile. Stored messages are read through
 * DiscussionStorage, and the actual search, send and read marking are handed to DiscussionService.
 */
using Demands.Core.Configurations;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO.Discussion;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.Mobile.Services
{
   public class DiscussionMobileService : BaseService
   {
      private readonly Demands.Services.IDocumentService documentApi;
      private readonly Demands.Services.IUserService userService;
      private readonly DiscussionService discussionService;

      public DiscussionMobileService(Demands.Services.IDocumentService documentApi, Demands.Services.IUserService userService, DiscussionService discussionService)
      {
         this.documentApi = documentApi;
         this.userService = userService;
         this.discussionService = discussionService;
      }

      public async Task<DiscussionSearchResultMobileDTO> Search(DiscussionSearchOptionsMobileDTO dto, CancellationToken ct = default)
      {
         var user = userService.User;

         var details = await documentApi.GetDetails(dto.DocumentId);
         // Resolves the profile that applies to this document from the user's aggregated profile;
         // its Id becomes the operation profile.
         var profileId = details.Document.GetProfileAndEnsureAccess(user.AggregatedProfile).Id;

         // Set before searching, so the ProfileId put in the result is this resolved profile.
         user.SetOperationProfile(profileId);

         // Skip and Count page the results; for example, Skip 20 with Count 10 returns the third
         // page of ten.
         var discussionMessages = await discussionService.Search(details, dto.Term, dto.Skip, dto.Count);

         return new DiscussionSearchResultMobileDTO
         {
            ProfileId = user.ProfileId,
            TotalAttachmentsCount = discussionService.CountOfAttachments(details),
            Messages = discussionMessages.Select(x => x.ToMobileDTO()).ToList()
         };
      }

      public async Task<DiscussionMessageMobileDTO> SendMessage(DiscussionMessageMobileDTO dto, CancellationToken ct = default)
      {
         var document = await documentApi.Get(dto.DocumentId);

         // The profile comes from the client here, so the next two steps check access and send
         // permission against it before anything is stored.
         userService.User.SetOperationProfile(dto.ProfileId);

         userService.User.Profile.EnsureAccess(document);

         // Refusal raises ValidationException carrying a user-facing message.
         if (document.CanSendDiscussionMessage(userService.User.Profile) == false)
            throw new ValidationException("Пользователь не может отправлять сообщения в данном документе");

         var entity = new DiscussionMessage
         {
            Id = dto.Id,
            Attachments = dto.Attachments.Select(x => x.FromMobileDTO()).ToList(),
            DocumentId = dto.DocumentId,
            Quote = dto.Quote.FromMobileDTO(),
            Text = dto.Text,
            Receivers = dto.Receivers.Select(x => x.FromMobileDTO()).ToList()
         };

         // When a quote is present, the converted quote is replaced by the stored message with
         // that Id, or by null if no such message exists.
         if (dto.Quote != null)
            entity.Quote = (await DiscussionStorage.Get(new[] { dto.Quote.Id })).SingleOrDefault();

         await discussionService.Send(entity, document);

         // The DTO is built from the same entity instance that was passed to Send.
         return entity.ToMobileDTO();
      }

      public async Task MarkAsRead(MarkDiscussionMessagesAsReadMobileDTO dto, CancellationToken ct = default)
      {
         var document = await documentApi.Get(dto.DocumentId);
         var messages = await DiscussionStorage.Get(dto.MessagesIds);

         // Rejects the whole request if any listed message belongs to another document, so nothing
         // is marked in that case.
         if (messages.Any(x => x.DocumentId != document.Id))
            throw new InvalidOperationException();

         await discussionService.MarkAsRead(document, messages);
      }
   }
}

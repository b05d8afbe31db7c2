/*
 * Turns a new discussion message into push notification jobs. For each profile with access to the
 * document, it resolves a notification behavior, decides whether to push, whether to attach an
 * external notification and whether to store a profile history item, and then queues the job. The
 * behavior comes from the employee's per-document setting, else from the employee's settings for
 * the document type, else from the document type's default.
 */
using Demands.Common;
using Demands.Core;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;
using Demands.Services.Jobs;
using Demands.Services.Jobs.Push;
using Demands.Services.LanguageUtils;
using Demands.Services.Profiles;
using JetBrains.Annotations;
using System;
using System.Linq;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services.Public;

namespace Demands.Services.Events.Domain
{
    [UsedImplicitly]
    public class NewDiscussionMessageEventHandler : GenericEventHandler<NewDiscussionMessageEvent>
    {
        /// <summary>
        /// Resolved from the service locator on every access.
        /// </summary>
        private IDocumentMembershipService DocumentMembership => Service<IDocumentMembershipService>.GetInstance();

        private ICounterUpdateService CounterUpdateService => Service<ICounterUpdateService>.GetInstance();

        private IActivityTextEngine TextEngine => Service<IActivityTextEngine>.GetInstance();

        private static UserSettingsCache UserSettingsCache => Service<UserSettingsCache>.GetInstance();

        public override void Handle(NewDiscussionMessageEvent e)
        {
            // Отправляем push каждому профайлу, у которого есть доступ к документу.
            foreach (var profile in DocumentMembership.GetDocumentAccessScope(e.DocumentDetails.Document))
            {
                // Fired employees get nothing, whatever their settings.
                if(profile.Employee.IsFired)
                    continue;

                var notificationBehavior = GetNotificationBehavior(profile, e.DocumentDetails);

                // Skipping here also skips the history item and the counter update.
                if(NeedPushNotification(profile, notificationBehavior, e.Message) == false)
                    continue;

                var notificationJob = new NewMessageInDiscussionNotificationJob {
                    Message = e.Message,
                    Document = e.DocumentDetails.Document,
                    ReceiverProfile = profile
                };

                // An external notification is attached only when NeedExternalNotification agrees;
                // the push job is queued either way.
                var needExternalNotification = NeedExternalNotification(profile, e.Message, notificationBehavior);
                if(needExternalNotification)
                {
                    notificationJob.TrySetExternalNotification(title: GetNotificationTitle(e.Message), subTitle: e.Message.Text, isCritical: false);
                }

                if(NeedProfileHistoryItem(profile, e.Message, needExternalNotification))
                {
                    // The history item is stored and counted before the job is queued, and the job
                    // carries a reference to it.
                    var profileHistoryItem = CreateHistoryItem(e, profile);

                    ProfileHistoryStorage.Create(profileHistoryItem);
                    notificationJob.ProfileHistoryItem = profileHistoryItem;

                    CounterUpdateService.OnNewProfileHistoryItem(profileHistoryItem);
                }
                
                PendingJobs.AddPushNotificationJob(notificationJob);
            }
        }

        private bool NeedPushNotification(Profile profile, DiscussionNotificationBehavior behavior, DiscussionMessage message)
        {
            // Default and None push in the same cases: a personal addressee, or the boss of an
            // addressed org unit. None differs only in suppressing the external notification. An
            // unknown value throws and stops the loop for the remaining profiles.
            switch(behavior)
            {
                case DiscussionNotificationBehavior.Default:
                    return IsPersonal(message, profile) || IsForOrgUnitBoss(message, profile);

                case DiscussionNotificationBehavior.None:
                    return IsPersonal(message, profile) || IsForOrgUnitBoss(message, profile);

                case DiscussionNotificationBehavior.PersonalsAndOrgUnit:
                    return IsForAll(message) || IsPersonal(message, profile) || IsForOrgUnit(message, profile);

                default:
                    throw new ArgumentOutOfRangeException(nameof(behavior), behavior, null);
            }
        }

        private bool NeedExternalNotification(Profile profile, DiscussionMessage message, DiscussionNotificationBehavior behavior)
        {
            // The sender's own profile and personal email proxy profiles never get an external
            // notification, whatever the behavior.
            if(profile.Id == message.SenderProfile.Id)
                return false;
            
            if(profile.Type == ProfileType.PersonalEmailProxy)
                return false;
            
            switch(behavior)
            {
                case DiscussionNotificationBehavior.None:
                    return false;
                
                case DiscussionNotificationBehavior.Default:
                    return IsPersonal(message, profile) || IsForOrgUnitBoss(message, profile);
                
                case DiscussionNotificationBehavior.PersonalsAndOrgUnit:
                    return IsForAll(message) || IsPersonal(message, profile) || IsForOrgUnit(message, profile);
                
                default:
                    throw new ArgumentOutOfRangeException(nameof(behavior), behavior, null);
            }
        }

        /// <summary>
        /// Also true when receiver and sender share the real employee, such as the sender's own
        /// profile, which never gets an external notification.
        /// </summary>
        private bool NeedProfileHistoryItem(Profile pushReceiver, DiscussionMessage message, bool needExternalNotification)
            => needExternalNotification || message.SenderProfile.RealEmployee == pushReceiver.RealEmployee;
        
        /// <summary>
        /// Compares by employee id, so any profile of the addressed employee qualifies.
        /// </summary>
        private bool IsPersonal(DiscussionMessage message, Profile profile) 
            => message.Receivers.Where(x => x.Type == DiscussionMessageReceiverType.Personal)
                   .Any(x => x.Employee.Id == profile.Employee.Id);

        /// <summary>
        /// An org unit without a boss matches nobody, because of the null-conditional.
        /// </summary>
        private bool IsForOrgUnitBoss(DiscussionMessage message, Profile profile)
            => message.Receivers.Where(x => x.Type == DiscussionMessageReceiverType.OrgUnit)
                   .Any(x => x.OrgUnit.Boss?.Id == profile.Employee.Id);

        private bool IsForAll(DiscussionMessage message) 
            => message.Receivers.Any(x => x.Type == DiscussionMessageReceiverType.All);

        /// <summary>
        /// Matches when an addressed org unit is the profile's operation unit or one of its
        /// ancestors, so a message to a department reaches profiles in its sub-units.
        /// </summary>
        private bool IsForOrgUnit(DiscussionMessage message, Profile profile)
        {
            var orgUnits = profile.Appointment.OperationOrgUnit.GetOrgUnitAndAncestors();
            
            var r = message.Receivers.Where(x => x.Type == DiscussionMessageReceiverType.OrgUnit).Where(x => orgUnits.Contains(x.OrgUnit));
        
            return r.Any();
        }

        private DiscussionNotificationBehavior GetNotificationBehavior(Profile profile, DocumentDetails documentDetails)
        {
            // The first per-document setting for the employee wins; if that setting is null,
            // resolution falls through to the next source.
            var behaviorFromIndividualSettings = documentDetails.NotificationSettings.FirstOrDefault(x => x.Employee.Id == profile.Employee.Id)?.DiscussionNotificationBehavior;

            if(behaviorFromIndividualSettings != null)
                return (DiscussionNotificationBehavior)behaviorFromIndividualSettings;

            // If the settings are null or have no entry for the document type, the document type's
            // own behavior is used.
            var behaviorFromUserSettings = UserSettingsCache.Get(profile.Employee)
                ?.DocumentTypeSettings
                ?.FirstOrDefault(x => x.DocumentTypeId == documentDetails.Document.Type.Id)
                ?.DiscussionNotificationBehavior;

            return behaviorFromUserSettings ?? documentDetails.Document.Type.DiscussionNotificationBehavior;
        }
        
        private string GetNotificationTitle(DiscussionMessage message)
        {
            var senderEmployee = message.SenderProfile.RealEmployee;

            // The [ending] marker is passed to TextEngine.ReplaceEndings with the sender's gender,
            // so the verb agrees with it.
            var title = senderEmployee.GetLastNameWithInitials()
                        + TextEngine.ReplaceEndings(" отправил[ending] вам новое сообщение", senderEmployee.Gender);

            return title;
        }

        private ProfileHistoryItem CreateHistoryItem(NewDiscussionMessageEvent e, Profile receiverProfile)
        {
            // Initiator is the current user's profile, not the message sender.
            return new ProfileHistoryItem(e.DocumentDetails.Document)
                   {
                       Receiver = receiverProfile,
                       Date = SystemTime.Now,
                       Type = "SendDiscussionMessage",
                       Initiator = User.Profile
                   };
        }
    }
}

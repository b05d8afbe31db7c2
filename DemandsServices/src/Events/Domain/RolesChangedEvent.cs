/*
 * Defines the event raised when roles in an org unit change, and its handler. The handler queues a
 * RolesChangedNotificationJob for each appointment that GetByOrgUnit returns for that unit, except
 * those of the current real user and of fired employees.
 */
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services.Jobs;
using Demands.Services.Jobs.Push;
using Demands.Services.Profiles;
using JetBrains.Annotations;
using System.Linq;

namespace Demands.Services.Events.Domain
{
    public class RolesChangedEvent : IDomainEvent
    {
        /// <summary>
        /// Орг. Единица, роли в которой были изменены
        /// </summary>
        public OrgUnit OrgUnit { get; set; }
    }

    [UsedImplicitly]
    public class RolesChangedEventHandler : GenericEventHandler<RolesChangedEvent>
    {
        private IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();

        public override void Handle(RolesChangedEvent e)
        {
            // The list is materialized before any job is queued. There is one job per appointment,
            // so an employee with several appointments in the unit is notified once per
            // appointment.
            foreach(var appointment in AppointmentService.GetByOrgUnit(e.OrgUnit.Id)
                                                         .Where(x => x.Employee.Id != User.RealEmployeeId) // не рассылай уведомление себе
                                                         .Where(x => x.Employee.IsFired == false)
                                                         .ToList())
            {
                // Each receiver profile is built from its appointment.
                var profile = Profiles.Profiles.CreatePersonalProfile(appointment);

                var notificationJob = new RolesChangedNotificationJob
                                      {
                                          ReceiverProfile = profile
                                      };

                PendingJobs.AddPushNotificationJob(notificationJob);
            }
        }
    }
}

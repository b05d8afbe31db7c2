/*
 * Schedule for creating documents repeatedly from a JSON blueprint, with the author's profile,
 * start time and period, a soft-delete flag, and a nullable time of the latest creation.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Storage.Model
{
    public class PeriodicDocumentRecord : Record
    {
        public ProfileType AuthorProfileType { get; set; }
        public Guid AuthorProfileAppointmentId { get; set; }
        public Guid AuthorProfileRealEmployeeId { get; set; }

        public string BlueprintJson { get; set; }

        public DateTime ScheduleStartTime { get; set; }
        public SchedulePeriod SchedulePeriod { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? LastCreateTime { get; set; }
    }
}

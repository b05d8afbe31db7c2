/*
 * Finds successor profiles in two directions. GetMyProfiles gives the profiles the real employee
 * takes over, and GetProfilesWithMe gives the profiles in which others take over the given
 * appointment. Each direction merges matches from appointments on the same staff position with
 * matches from successor org relations, using Union, which drops duplicates by Profile equality.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Providers
{
    public class SuccessorProfileProvider
    {
        private readonly IAppointmentService _appointmentService;
        private readonly IOrgRelationService _orgRelationService;

        public SuccessorProfileProvider(IAppointmentService appointmentService, IOrgRelationService orgRelationService)
        {
            _appointmentService = appointmentService;
            _orgRelationService = orgRelationService;
        }

        public List<Profile> GetMyProfiles(Profile myProfile)
        {
            return GetMyProfilesFromStaffPositions(myProfile)
                .Union(GetMyProfilesFromRelations(myProfile))
                .Distinct()
                .ToList();
        }

        public List<Profile> GetProfilesWithMe(Profile profileWithMe)
        {
            return GetProfilesWithMeFromStaffPositions(profileWithMe).
                Union(GetProfilesWithMeFromRelations(profileWithMe))
                .Distinct().ToList();
        }

        /// <summary>
        /// Earlier holders of the same staff position are other appointments whose employee differs
        /// from both the appointment's employee and the real employee. Each must have an end date:
        /// any end date qualifies when this appointment is open-ended, and only an earlier one when
        /// this appointment ends on day D.
        /// </summary>
        private List<Profile> GetMyProfilesFromStaffPositions(Profile myProfile)
        {
            var appointment = myProfile.Appointment;

            return _appointmentService.GetAllByStaffPosition(appointment.StaffPositionId)
                .Where(x => x != appointment)
                .Where(x => x.Employee != appointment.Employee)
                .Where(x => x.Employee != myProfile.RealEmployee)
                .Where(x => x.To != null && (appointment.To == null || x.To < appointment.To))
                .Select(x => Profile.CreateSuccessor(myProfile.RealEmployee, x))
                .ToList();
        }

        /// <summary>
        /// Dependents of the real employee's successor relations, kept only when the appointment is
        /// inactive and held by someone else.
        /// </summary>
        private  List<Profile> GetMyProfilesFromRelations(Profile myProfile)
        {
            var employee = myProfile.RealEmployee;

            return _orgRelationService.GetSuccessorRelations(employee)
                .Select(x => x.Dependent)
                .Where(x => x.Employee != employee && !x.IsActive)
                .ToList()
                .Select(x => Profile.CreateSuccessor(myProfile.RealEmployee, x))
                .ToList();
        }

        /// <summary>
        /// An open-ended appointment has no later holders, so the result is empty. Otherwise, every
        /// other appointment on the staff position that is open-ended or ends after this one
        /// becomes a successor profile over this appointment.
        /// </summary>
        private List<Profile> GetProfilesWithMeFromStaffPositions(Profile profileWithMe)
        {
            var appointment = profileWithMe.Appointment;
            if (appointment.To == null)
                return new List<Profile>();

            return _appointmentService.GetAllByStaffPosition(appointment.StaffPositionId)
                .Where(x => x != appointment)
                .Where(x => x.Employee != appointment.Employee)
                .Where(x => x.To == null || x.To > appointment.To)
                .Select(x => Profile.CreateSuccessor(x.Employee, profileWithMe.Appointment))
                .ToList();
        }

        /// <summary>
        /// Applies only when the appointment's employee is fired. Each principal of its successor
        /// relations, other than that employee, gets a successor profile over the appointment.
        /// </summary>
        private List<Profile> GetProfilesWithMeFromRelations(Profile profileWithMe)
        {
            var appointment = profileWithMe.Appointment;
            if (!appointment.Employee.IsFired)
                return new List<Profile>();

            return _orgRelationService.GetSuccessorRelations(appointment)
                .Select(x => x.Principle)
                .Where(x => x != appointment.Employee)
                .ToList()
                .Select(x => Profile.CreateSuccessor(x, appointment))
                .ToList();
        }
    }
}

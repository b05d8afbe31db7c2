/*
 * Suggests the work schedules of the org unit tied to the current profile's appointment.
 * InitializeAsync always sets the operation profile from ProfileId, even when it is empty. Items
 * are not filtered by the term and are sorted by RelevanceScore.
 */
using Demands.Core.Model.Organization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Demands.Application.Autocompletes
{
    public class WorkScheduleAutocompleteQuery : AutocompleteQuery<WorkSchedule>
    {
        public Guid ProfileId { get; set; }
        protected override IOrderedEnumerable<AutocompleteItem<WorkSchedule>> ApplyOrder(
            IEnumerable<AutocompleteItem<WorkSchedule>> query)
        {
            return query.OrderBy(x => x.RelevanceScore);
        }

        protected override IEnumerable<AutocompleteItem<WorkSchedule>> ApplyTerm(
            IEnumerable<AutocompleteItem<WorkSchedule>> query)
        {
            // No term filtering: every schedule of the org unit is returned.
            return query;
        }

        protected override List<AutocompleteItem<WorkSchedule>> GetSourceItems()
        {
            // Reads the schedules through Profile.Appointment.OrgUnit, so each link in that chain
            // must be non-null.
            return Profile.Appointment.OrgUnit.WorkSchedules.Select(x => x.ToAutocompleteItem()).ToList();
        }

        protected override Task InitializeAsync()
        {
            User.SetOperationProfile(ProfileId);
            return Task.CompletedTask;
        }
    }
}

/*
 * Base for the tablet services, with helpers that switch the current user's aggregated and
 * operation profile. They start from the real employee behind the user's main profile and search
 * every aggregated profile built for that employee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Application.Tablet
{
    public abstract class TabletService : BaseService
    {
        /// <summary>
        /// Finds the user's profile on the document, checking access, and then makes that profile
        /// current through SetUserProfile.
        /// </summary>
        protected void GetProfileAndSetUserProfile(Document document)
        {
            var employee = User.AggregatedProfile.MainProfile.RealEmployee;
            var profile = document.GetProfileAndEnsureAccess(employee);
            this.SetUserProfile(profile.Id);
        }
        /// <summary>
        /// The employee is read once, when the foreach starts, so switching the profile inside the
        /// loop does not change what is enumerated. The loop does not stop at the first match, so
        /// if several aggregated profiles hold the id, the last one wins. If none holds it, the
        /// user's profiles stay unchanged.
        /// </summary>
        protected void SetUserProfile(Guid profileId)
        {
            foreach (var aggregatedProfile in Profiles.AggregatedFor(User.AggregatedProfile.MainProfile.RealEmployee))
            {
                var profile = aggregatedProfile.Profiles.FirstOrDefault(x => x.Id == profileId);
                if (profile != null)
                {
                    this.User.SetAggregatedProfile(aggregatedProfile);
                    this.User.SetOperationProfile(profile);
                }
            }
        }
        /// <summary>
        /// Collects the holders of every aggregated profile of the employee; Distinct keeps each id
        /// once when profiles share a holder.
        /// </summary>
        protected List<Guid> GetHolders() =>
            Profiles.AggregatedFor(User.AggregatedProfile.MainProfile.RealEmployee)
                .SelectMany(x => x.GetHolders()).Distinct().ToList();
    }
}

/*
 * Base for tablet services that switches the current user's active profile and collects document
 * holders across every aggregated profile of the real employee.
 */
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Profiles;
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Application.Api;

public abstract class TabletApiService : BaseService
{
	protected void GetProfileAndSetUserProfile(Document document)
	{
		var employee = User.AggregatedProfile.MainProfile.RealEmployee;
		var profile = document.GetProfileAndEnsureAccess(employee);
		SetUserProfile(profile.Id);
	}

	protected void SetUserProfile(Guid profileId)
	{
		// Every aggregated profile is scanned without stopping at a match, so if the id occurs in
		// several, the last one wins. With no match, the user is left unchanged.
		foreach (var aggregatedProfile in Services.Profiles.Profiles.AggregatedFor(User.AggregatedProfile
			         .MainProfile.RealEmployee))
		{
			var profile = aggregatedProfile.Profiles.FirstOrDefault(x => x.Id == profileId);
			if (profile != null)
			{
				User.SetAggregatedProfile(aggregatedProfile);
				User.SetOperationProfile(profile);
			}
		}
	}

	protected List<Guid> GetHolders()
	{
		// Distinct removes holders that several aggregated profiles share.
		return Services.Profiles.Profiles.AggregatedFor(User.AggregatedProfile.MainProfile.RealEmployee)
			.SelectMany(x => x.GetHolders()).Distinct().ToList();
	}
}

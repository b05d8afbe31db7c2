/*
 * Builds the list of application links offered to a user: a single organisation-structure link
 * whose Url is read from the injected OrgStructureConfiguration.
 */
using System.Collections.Generic;
using Demands.Services;
using Demands.Core.Configurations;
using Demands.Core.Model.Signatures;
using Demands.Application.View.DTO.User;

namespace Demands.Application.View
{
	public class AppLinkViewService : IAppLinkViewService
	{
		private readonly OrgStructureConfiguration orgStructureConfiguration;

		public AppLinkViewService(OrgStructureConfiguration orgStructureConfiguration)
		{
			this.orgStructureConfiguration = orgStructureConfiguration;
		}

		/// <summary>
		/// Returns a new one-item list on each call, taking the RedirectUrl at call time.
		/// </summary>
		public virtual List<UserViewDTO.AppLinkViewDTO> GetAll(IUserService userService)
		{
			return new List<UserViewDTO.AppLinkViewDTO>
			{
				new UserViewDTO.AppLinkViewDTO{ Name = "OrgStructure", DisplayName = "Организация", Url = orgStructureConfiguration.RedirectUrl }
			};
		}
	}
}

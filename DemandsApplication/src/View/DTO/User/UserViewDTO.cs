/*
 * Describes the user to the client: the employee, the aggregated profiles, flags for which menu
 * parts to show, a product mode badge and links to other applications. It also carries request
 * objects the client can send for settings, profile history, marking history as read and org group
 * requests.
 */
using Demands.Application.View.DTO.Command.Users;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.OrgGroups;
using Demands.Application.View.DTO.Queries.Users;

namespace Demands.Application.View.DTO.User;

public class UserViewDTO : ViewDTO
{
	public EmployeeViewDTO Employee { get; set; }

	public bool ShowDeclension { get; set; }

	public bool ShowLogoutButton { get; set; }

	public List<AggregatedProfileViewDTO> AggregatedProfiles { get; set; }

	public bool ShowOrganization { get; set; }

	public bool ShowUserSettings { get; set; }

	public BadgeViewDTO ProductModeBadge { get; set; }

	/// <summary>
	/// Each of the three query objects reports its own class name as RequestName.
	/// </summary>
	public GetSettingsQueryViewDTO GetSettingsQuery { get; set; }

	public GetProfileHistoryQueryViewDTO GetHistoryQuery { get; set; }

	public MarkProfileHistoryAsReadCommandViewDTO MarkHistoryAsReadCommand { get; set; }

	public GetOrgGroupRequestsQueryViewDTO GetOrgGroupRequestsQuery { get; set; }

	public List<AppLinkViewDTO> AppLinks { get; set; }

	/// <summary>A link to another application of the product shown in the user menu.</summary>
	public class AppLinkViewDTO
	{
		public string Name { get; set; }

		public string DisplayName { get; set; }

		public string Url { get; set; }
	}
}

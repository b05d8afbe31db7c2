/*
 * Pairs a profile with its restriction flags in one response.
 */
namespace Demands.Application.View.DTO.User;

public class ProfileDetailsViewDTO : ViewDTO
{
	public ProfileViewDTO Profile { get; set; }

	public ProfileRestrictionsViewDTO Restrictions { get; set; }
}

/*
 * Password rules for the client: required length, required count of distinct characters, and four
 * flags for which character kinds are required.
 */
namespace Demands.Application.View.DTO.User;

public class PasswordRequirementsViewDTO : ViewDTO
{
	public int RequiredLength { get; set; }

	public int RequiredUniqueChars { get; set; }

	public bool RequireDigit { get; set; }

	public bool RequireLowercase { get; set; }

	public bool RequireUppercase { get; set; }

	public bool RequireNonAlphanumeric { get; set; }
}

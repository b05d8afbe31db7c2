/*
 * Fields shared by implementation slots and their delegations: an edited flag, two expiry flags,
 * an optional deadline and a personal comment.
 */
namespace Demands.Application.View.DTO.Signatures;

public class BaseImplementationSlotViewDTO : BaseSignatureSlotViewDTO
{
	public bool IsEdited { get; set; }

	public bool IsDeadlineExpired { get; set; }

	public bool IsPredeadlineExpired { get; set; }

	public DateTime? Deadline { get; set; }

	public string PersonalComment { get; set; }
}

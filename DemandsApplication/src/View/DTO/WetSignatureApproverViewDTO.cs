/*
 * A wet signature approver view with no members beyond ViewDTO.
 */
namespace Demands.Application.View.DTO;

public class WetSignatureApproverViewDTO : ViewDTO
{
}

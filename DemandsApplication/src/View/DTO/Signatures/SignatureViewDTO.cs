/*
 * A signature view carrying only its Comment. ToViewDTO(Signature) produces it.
 */
namespace Demands.Application.View.DTO.Signatures;

public class SignatureViewDTO : ViewDTO
{
	public string Comment { get; set; }
}

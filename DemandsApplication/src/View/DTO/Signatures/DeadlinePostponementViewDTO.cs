/*
 * A deadline postponement view with no members beyond ViewDTO.
 */
namespace Demands.Application.View.DTO.Signatures;

public class DeadlinePostponementViewDTO : ViewDTO
{
}

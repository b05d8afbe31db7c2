/*
 * Declares an empty view type with no members beyond ViewDTO.
 */
namespace Demands.Application.View.DTO;

public class PeriodViewDTO : ViewDTO
{
}

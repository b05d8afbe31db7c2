/*
 * Carries only ProfileId. RequestName returns this class name, so renaming the class changes the
 * request name.
 */
namespace Demands.Application.View.DTO.Queries;

public class GetSettingsQueryViewDTO : QueryViewDTO
{
}

/*
 * Maps an org group composition to its view DTO, with only the to-DTO direction enabled.
 */
namespace Demands.Core.Converters.View;

using Application.View.DTO.OrgGroups;
using Model.Organization.OrgGroups;

internal sealed class OrgGroupCompositionViewDTOConverter : AutomapperViewDTOConverter<OrgGroupComposition, OrgGroupCompositionViewDTO>
{
    protected override bool OnlyConvertToDTO => true;
}

/*
 * Two-way mapping between OrgGroupComposition and its view DTO. Both directions resolve the single
 * View converter registered for that pair, and FromViewDTO supplies no document.
 */
using Demands.Application.View.DTO.OrgGroups;
using Demands.Core;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions
    {
        public static OrgGroupCompositionViewDTO ToViewDTO(this OrgGroupComposition self)
        {
            return ToDTO<OrgGroupComposition, OrgGroupCompositionViewDTO>(self);
        }

        public static OrgGroupComposition FromViewDTO(this OrgGroupCompositionViewDTO self)
        {
            return FromDTO<OrgGroupComposition, OrgGroupCompositionViewDTO>(self);
        }
    }
}

/*
 * Turns one Profile into two view shapes, restrictions and details. Each target type is a separate
 * converter pair, so each needs its own registered View converter.
 */
using Demands.Application.View.DTO.User;
using Demands.Core;
using Demands.Core.Model.Profiles;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions
    {
        public static ProfileRestrictionsViewDTO ToRestrictionsViewDTO(this Profile self)
        {
            return ToDTO<Profile, ProfileRestrictionsViewDTO>(self);
        }

        public static ProfileDetailsViewDTO ToDetailsViewDTO(this Profile self)
        {
            return ToDTO<Profile, ProfileDetailsViewDTO>(self);
        }
    }
}

/*
 * Two-way mapping between UserSettings and UserSettingsViewDTO. Each direction resolves the one
 * View converter registered for the pair, and the inbound call passes no document.
 */
using Demands.Application.View.DTO.User;
using Demands.Core;
using Demands.Core.Model;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions{
        public static UserSettings FromViewDTO(this UserSettingsViewDTO self)
        {
            return FromDTO<UserSettings, UserSettingsViewDTO>(self);
        }

        public static UserSettingsViewDTO ToViewDTO(this UserSettings self)
        {
            return ToDTO<UserSettings, UserSettingsViewDTO>(self);
        }
    }
}

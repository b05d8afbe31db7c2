/*
 * Declares the Profile-to-ProfileViewDTO converter, relying wholly on inherited
 * AutomapperViewDTOConverter behaviour.
 */
using AutoMapper;
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Converters.View.User; 

public class ProfileViewDTOConverter : AutomapperViewDTOConverter<Model.Profiles.Profile, ProfileViewDTO> {
}

using AutoMapper;
using Demands.Application.View.DTO.Document.Agreement;
using Demands.Application.View.DTO.Document.Approvement;
using Demands.Application.View.DTO.Document.Review;
using Demands.Application.View.DTO.Document.Review.Views;
using Demands.Application.View.DTO.TreeElements;
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Profiles;
using addressingModel = Demands.Core.Model.Addressing;
using managementProfileModel = Demands.Core.Model.Profiles.Management;

namespace Demands.Core.Converters.View.User; 

/// <summary>
/// Relies entirely on the base converter's default mapping between Profile and ProfileViewDTO. No
/// overrides are added here.
/// </summary>
public class ProfileViewDTOConverter : AutomapperViewDTOConverter<Model.Profiles.Profile, ProfileViewDTO> {
}

/*
 * Configures the one-way mapping from a Profile to ProfileDetailsMobileDTO, filling its Profile
 * and Restrictions members from two conversion calls on the source profile.
 */
using AutoMapper;
using Demands.Application.Mobile;
using Demands.Mobile.DTO.User;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Mobile;

/// <summary> Конвертер ProfileDetailsMobileDTO </summary>
public class ProfileDetailsMobileDTOConverter : AutomapperMobileDTOConverter<Profile, ProfileDetailsMobileDTO>
{
    protected override bool OnlyConvertToDTO => true;

    protected override void ConfigureToDTO(IMappingExpression<Profile, ProfileDetailsMobileDTO> config)
    {
        // The base setup runs first, so the two member rules below are added on top of it.
        base.ConfigureToDTO(config);

        config
            .ForMember(x => x.Profile, x => x
                .MapFrom((p, _) => p.ToMobileDTO()))
            .ForMember(x => x.Restrictions, x => x
                .MapFrom((p, _) => p.ToRestrictionsMobileDTO()));
    }
}

using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Core.Converters;

/// <summary>
/// Base of the AutoMapper converters of one DTO family (<see cref="Mark"/>): contributes the
/// entity-to-DTO map and, unless <see cref="OnlyConvertToDTO"/>, the reverse map to the shared
/// configuration, and converts through the shared mapper built from it.
/// </summary>
public abstract class AutomapperDTOConverter<TEntity, TDTO> : IDTOConverter, IAutomapperConfiguration
{
    public abstract DTOConverterMark Mark { get; }

    public Type Type { get; } = typeof(TEntity);

    public Type DTOType { get; } = typeof(TDTO);

    /// <summary>
    /// The signed-in user, resolved on each access.
    /// </summary>
    public IUserService UserService => Service<IUserService>.GetInstance();

    public User User => UserService.User;

    public Model.Profiles.Profile Profile => User.Profile;

    protected virtual bool OnlyConvertToDTO => false;

    public virtual object ConvertToDTO(object entity)
    {
        return Demands.Storage.Mapper.Map<TDTO>(entity);
    }

    /// <summary>
    /// The document the entity belongs to goes into the mapping items under "Document", so nested
    /// maps of the reverse direction can attach to it.
    /// </summary>
    public virtual object ConvertFromDTO(object dto, Document document)
    {
        return Demands.Storage.Mapper.Map<TEntity>(dto, x => x.Items["Document"] = document);
    }

    /// <summary>
    /// The map to the DTO is validated by its destination (every DTO member must have a source or be
    /// ignored). The reverse map rebuilds the entity from what a client or storage sends, which
    /// never holds every member of the entity, so it is not validated member by member.
    /// </summary>
    public virtual void Configure(MapperConfigurationExpression config)
    {
        ConfigureToDTO(config.CreateMap<TEntity, TDTO>());

        if (!OnlyConvertToDTO)
            ConfigureFromDTO(config.CreateMap<TDTO, TEntity>(MemberList.None));
    }

    protected virtual void ConfigureToDTO(IMappingExpression<TEntity, TDTO> config)
    {
    }

    protected virtual void ConfigureFromDTO(IMappingExpression<TDTO, TEntity> config)
    {
    }
}

/*
 * Maps a discussion message receiver to a DTO whose ReceiverId comes from GetReceiverId.
 * ConvertUsing makes FromDTO the whole reverse conversion, rebuilding the receiver according to
 * the DTO's Type. Employee, org unit and Myself receivers look up the referenced object in
 * Organization, while Anybody needs no ID.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Extensions;

namespace Demands.Core.Converters.Data.Discussion;

public class DiscussionMessageReceiverDataDTOConverter : AutomapperDataDTOConverter<DiscussionMessageReceiver, DiscussionMessageReceiverDataDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        config.CreateMap<DiscussionMessageReceiver, DiscussionMessageReceiverDataDTO>()
            .ForMember(x => x.ReceiverId, x =>
                x.MapFrom((r, _) => r.GetReceiverId()))
            .ReverseMap()
            .ConvertUsing(FromDTO);
    }

    private DiscussionMessageReceiver FromDTO(DiscussionMessageReceiverDataDTO dto, DiscussionMessageReceiver a)
    {
        // ReceiverId must have a value for every type except Anybody, because .Value on a null
        // ReceiverId throws InvalidOperationException.
        switch (dto.Type)
        {
            case DiscussionMessageReceiverType.Employee:
                return DiscussionMessageReceiver.FromEmployee(Organization.GetEmployee(dto.ReceiverId!.Value));
            
            case DiscussionMessageReceiverType.OrgUnit:
                return DiscussionMessageReceiver.FromOrgUnit(Organization.GetOrgUnit(dto.ReceiverId!.Value));
                
            case DiscussionMessageReceiverType.Anybody:
                return DiscussionMessageReceiver.All();
            
            case DiscussionMessageReceiverType.Myself:
                return DiscussionMessageReceiver.Myself(Organization.GetEmployee(dto.ReceiverId!.Value));

            default:
                // An unknown type value throws, with the type's name passed as the parameter name.
                throw new ArgumentOutOfRangeException(dto.Type.ToString());
        }
    }
}

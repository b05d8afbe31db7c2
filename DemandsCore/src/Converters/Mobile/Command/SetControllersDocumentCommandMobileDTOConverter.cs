/*
 * Configures AutoMapper for the set-controllers command and its mobile DTO in both directions.
 * Configure registers a two-way map for the nested controller entries. ConfigureFromDTO fills the
 * command's Seat from the DTO's SeatId and skips the seat change lists. ConfigureToDTO flattens
 * the command's Seat back into SlotId and SeatId.
 */
using AutoMapper;

using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
    /// <summary>
    /// Представляет класс конвертера с типом получателя -
    /// <see cref="SetControllersDocumentCommand"/> и источником -
    /// <see cref="SetControllersDocumentCommandMobileDTO"/>.
    /// </summary>
    public class SetControllersDocumentCommandMobileDTOConverter :
        DocumentCommandMobileDTOConverter<SetControllersDocumentCommand, SetControllersDocumentCommandMobileDTO>
    {
        public override void Configure
            (MapperConfigurationExpression config)
        {
            base.Configure(config);
            // This two-way map lets each controller item convert along with the outer command in
            // either direction.
            config.CreateMap
                <SetControllersDocumentCommand.Controller,
                 SetControllersDocumentCommandMobileDTO.ControllerMobileDTO>().ReverseMap();
        }

        protected override void ConfigureFromDTO
            (IMappingExpression<SetControllersDocumentCommandMobileDTO, SetControllersDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // RemovedSeats and NewSeats are not read from the DTO, and AutoMapper leaves them
            // untouched on the new command.
            config.ForMember
                (x => x.RemovedSeats,
                 x => x.Ignore());
            config.ForMember
                (x => x.NewSeats,
                 x => x.Ignore());
            // Seat is resolved from the SeatId value, so AutoMapper must be able to convert that
            // id into the Seat type.
            config.ForMember
                (x => x.Seat,
                 x => x.MapFrom((c, res) => c.SeatId));
        }

        protected override void ConfigureToDTO
            (IMappingExpression<SetControllersDocumentCommand, SetControllersDocumentCommandMobileDTO> config)
        {
            base.ConfigureToDTO(config);
            // SlotId and SeatId both read through Seat with no null checks, so a command whose
            // Seat or Seat.ImplementationTask is null fails to map.
            config.ForMember
                (x => x.SlotId,
                 x =>
                 {
                     x.MapFrom
                         ((c, res) => c.Seat.ImplementationTask.Id);
                 });

            config.ForMember
                (x => x.SeatId,
                 x =>
                 {
                     x.MapFrom
                         ((c, res) => c.Seat.Id);
                 });
        }
    }
}

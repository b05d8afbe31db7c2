/*
 * A task project with an id, a name and an optional direction id.
 */
using System;
namespace Demands.Mobile.DTO.Documents.MeetingProtocols
{
    public class MeetingProtocolTaskProjectMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid? DirectionId { get; set; }
    }
}

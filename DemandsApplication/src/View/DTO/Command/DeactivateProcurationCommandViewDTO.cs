/*
 * Command input naming the procuration to deactivate; its id is nullable.
 */
using System;

namespace Demands.Application.View.DTO.Command
{
    public class DeactivateProcurationCommandViewDTO : CommandViewDTO
    {
        public Guid? ProcurationId { get; set; }
    }
}

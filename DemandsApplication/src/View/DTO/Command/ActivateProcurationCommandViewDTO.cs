/*
 * Carries the optional procuration id for a procuration activation command.
 */
using System;

namespace Demands.Application.View.DTO.Command;

public class ActivateProcurationCommandViewDTO : CommandViewDTO
{
    public Guid? ProcurationId { get; set; }
}

/*
 * Query for one procuration. ProcurationId is nullable and may be absent.
 */
using System;

namespace Demands.Application.View.DTO.Queries;

public class GetProcurationQueryViewDTO : QueryViewDTO
{
    public Guid? ProcurationId { get; set; }
}

/*
 * Query naming an optional procuration file id to parse.
 */
using System;

namespace Demands.Application.View.DTO.Queries;

public class ParseProcurationQueryViewDTO : QueryViewDTO
{
    public Guid? ProcurationFileId { get; set; }
}

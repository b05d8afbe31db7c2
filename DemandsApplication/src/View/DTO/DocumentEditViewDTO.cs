/*
 * Pairs an optional document state with the commands available for editing; the constructor starts
 * the command list empty.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.Command;
using Demands.Core.Model;

namespace Demands.Application.View.DTO;

public class DocumentEditViewDTO : ViewDTO
{
    public DocumentState? State { get; set; }

    public List<DocumentCommandViewDTO> Commands { get; set; }

    public DocumentEditViewDTO()
    {
        Commands = new List<DocumentCommandViewDTO>();
    }
}

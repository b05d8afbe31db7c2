/*
 * One history entry produced by a command on a document: the acting profile, the command's view,
 * its type name as a string, and the date of the action.
 */
using System;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.User;

namespace Demands.Application.View.DTO.DocumentDetails;

public class CommandDocumentHistoryItemViewDTO : ViewDTO
{
    public ProfileViewDTO Profile { get; set; }

    public DocumentCommandViewDTO CommandViewDTO { get; set; }

    public string CommandType { get; set; }

    public DateTime Date { get; set; }
}

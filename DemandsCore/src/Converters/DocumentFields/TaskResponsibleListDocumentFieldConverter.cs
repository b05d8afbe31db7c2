/*
 * Extends the public responsible-list field converter with mobile conversion. Values are turned
 * between a list of command responsibles and a list of mobile responsible DTOs, item by item,
 * through Mapper. DisableMobileConvert is only stored here for callers to check.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Application;
using Demands.Core.Converters.Public.DocumentFields;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;
using Demands.Storage;

namespace Demands.Core.Converters.DocumentFields;

public class TaskResponsibleListDocumentFieldConverter : Public.DocumentFields.TaskResponsibleListDocumentFieldConverter, IDocumentFieldMobileConverter
{
    /// <summary>
    /// Only the view and API flags go to the base constructor, and the mobile flag is kept on this
    /// class.
    /// </summary>
    public TaskResponsibleListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false, bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
    {
        DisableMobileConvert = disableMobileConvert;
    }

    public bool DisableMobileConvert { get; }

    public object ToMobileDTO(object value)
    {
        // The value must be a List of responsibles, or the cast throws, and each item is mapped on
        // its own into a new list.
        return ((List<SetResponsiblesDocumentCommand.Responsible>)value).Select(Mapper.Map<SetResponsiblesDocumentCommandMobileDTO.ResponsibleMobileDTO>).ToList();
    }

    public object FromMobileDTO(object value)
    {
        // The reverse direction requires a List of mobile DTOs and builds a fresh list of command
        // responsibles.
        return ((List<SetResponsiblesDocumentCommandMobileDTO.ResponsibleMobileDTO>)value).Select(Mapper.Map<SetResponsiblesDocumentCommand.Responsible>).ToList();
    }
}

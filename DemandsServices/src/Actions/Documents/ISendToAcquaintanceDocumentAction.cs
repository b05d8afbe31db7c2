using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Services.Actions.Documents;

public interface ISendToAcquaintanceDocumentAction
{
    /// <summary>The appointments the command will really send the document to.</summary>
    List<Appointment> GetAppointmentsToAcquaint(SendToAcquaintanceDocumentCommand command);
}

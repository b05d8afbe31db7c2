/*
 * Contract for the approval setup of a document: applying or filling approvers into an edit
 * command, resolving an approver's appointment within a document, and validating an approver, with
 * the result as a flag and a string.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;

namespace Demands.Services;

public interface IApprovementConfigurator
{
    void SetApprovement(IEnumerable<Approver> approvers, EditBaseDocumentCommand args);

    void FillBlank(IEnumerable<Approver> approvers, EditBaseDocumentCommand args);

    Appointment GetAppointment(Approver approver, Document document);

    (bool, string) ValidateApprover(Approver approver, Document document);
}

using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

/// <summary>
/// A place in the control of an implementation task, held by an appointment; a seat given by
/// another controller keeps the seat it was granted from.
/// </summary>
public class ImplementationControlSeat : Entity
{
    public Appointment Owner { get; set; }
    public ImplementationControlSeat GranterSeat { get; set; }
    public ImplementationTask ImplementationTask { get; set; }
}

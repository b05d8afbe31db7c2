using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

/// <summary>
/// A standing rule: documents sent to the granter for approval are delegated to another
/// appointment.
/// </summary>
public class ApprovementDelegationRule : Entity
{
    public Appointment Granter { get; set; }
    public Appointment Appointment { get; set; }
}

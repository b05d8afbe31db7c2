using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

/// <summary>
/// A supervisor who keeps a document under control.
/// </summary>
public class DocumentControlSeat : Entity
{
    public Appointment Supervisor { get; set; }
}

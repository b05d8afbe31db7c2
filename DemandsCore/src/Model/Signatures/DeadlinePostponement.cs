using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Signatures;

/// <summary>An implementor's request to move the deadline, decided by the decision maker.</summary>
public class DeadlinePostponement
{
    public DeadlinePostponementState State { get; set; }

    /// <summary>Who asked for the postponement.</summary>
    public Profile Initiator { get; set; }

    /// <summary>Who accepts or rejects the request (usually the one who set the deadline).</summary>
    public Appointment DecisionMaker { get; set; }

    public DateTime CreateTime { get; set; }

    /// <summary>The deadline asked for.</summary>
    public DateTime? NewDeadline { get; set; }

    public string Comment { get; set; }
}

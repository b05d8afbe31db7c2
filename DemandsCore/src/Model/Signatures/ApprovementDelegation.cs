using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures;

/// <summary>The decision of an approval slot handed on by the granter to the signer.</summary>
public class ApprovementDelegation
{
    public ApprovementDelegation()
    {
        Id = Guid.NewGuid();
        Date = Demands.Common.SystemTime.Now;
    }

    public Guid Id { get; set; }

    public ApprovementSlot Slot { get; set; }

    public Appointment Granter { get; set; }

    public Appointment Signer { get; set; }

    public DateTime Date { get; set; }

    public string Comment { get; set; }
}

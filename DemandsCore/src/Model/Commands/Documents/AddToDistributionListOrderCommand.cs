using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Adds members to the distribution list of an order.</summary>
public class AddToDistributionListOrderCommand : DocumentCommand
{
    public AddToDistributionListOrderCommand()
    {
        Members = new();
        ExistingMembers = new();
    }

    public List<Appointment> Members { get; set; }

    public List<Appointment> ExistingMembers { get; set; }
}

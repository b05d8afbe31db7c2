using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>
/// The owner of an implementation slot (or a delegate, through the granter delegation) hands the
/// work on to responsibles: one delegation per responsible.
/// </summary>
public class SetResponsiblesDocumentCommand : DocumentCommand
{
    /// <summary>One responsible to delegate to: an appointment or an org unit, with his own task text and deadline.</summary>
    public class Responsible
    {
        /// <summary>Id of the delegation made for the responsible.</summary>
        public Guid DelegationId { get; set; } = Guid.NewGuid();

        public Appointment Appointment { get; set; }

        public OrgUnit OrgUnit { get; set; }

        public DateTime? Deadline { get; set; }

        public string DelegationTitle { get; set; }

        public string DelegationText { get; set; }

        public string Comment { get; set; }

        /// <summary>The responsible may sign the slot as implemented himself.</summary>
        public bool AllowImplement { get; set; }

        public bool AllowDelegateOnBehalfOfGranter { get; set; }
    }

    public SetResponsiblesDocumentCommand()
    {
        Responsibles = new List<Responsible>();
    }

    public ImplementationSlot Slot { get; set; }

    /// <summary>The delegation handed on further; null when the slot owner delegates.</summary>
    public ImplementationDelegation GranterDelegation { get; set; }

    /// <summary>Sign the slot as implemented once all responsibles are done.</summary>
    public bool AutoImplement { get; set; }

    public List<Responsible> Responsibles { get; set; }

    /// <summary>Delegations made by the system rather than chosen by the user.</summary>
    public bool IsAutoDelegation { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<ImplementationDelegation> NewDelegations { get; set; } = new();

    public List<ImplementationDelegation> RemovedDelegations { get; set; } = new();
}

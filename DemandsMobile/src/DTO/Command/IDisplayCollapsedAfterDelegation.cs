/*
 * A read-only pair, an implementation slot and a profile, that implementing types expose.
 */
using Demands.Mobile.DTO.OrgStructure.Employee;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command
{
    public interface IDisplayCollapsedAfterDelegation
    {
        public ImplementationSlotMobileDTO Slot { get; }

        public ProfileMobileDTO Profile { get; }
    }
}

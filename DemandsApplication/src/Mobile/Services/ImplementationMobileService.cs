/*
 * Builds the mobile views of who implements a task on a document, as either compact lists of
 * appointments and org units or detailed signature slot entries. The compact form tries the task's
 * own delegations first, then delegations that task slots granted to the profile's appointment,
 * then pending end-responsible delegations. In that last case the profile's own appointment and
 * org unit are moved to the front. The detailed form lists each assigned delegation with its slot,
 * its granter and its pending delegations, and falls back to slots and then to all task
 * delegations. Every compact list is split into appointment signers and org unit signers.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures;
using Demands.Services.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Application.Mobile.Services;

public class ImplementationMobileService
{
    public (AppointmentMobileDTO[], OrgUnitMobileDTO[]) GetCompactMobileImplementors(Document document, ImplementationTask task, Profile profile)
    {
        var delegations = document.GetImplementationTaskDelegations(task);

        if (delegations.Any())
        {
            return GetCompactMobileImplementors(delegations);
        }

        var slots = document.GetImplementationTaskSlots(task);

        var grantedDelegations = slots.SelectMany(x => x.GetGrantedDelegations(profile.Appointment)).ToList();

        if (grantedDelegations.Any())
        {
            return GetCompactMobileImplementors(grantedDelegations);
        }

        var pendingDelegations = slots.SelectMany(x => x.GetEndResponsiblesDelegations(false)).ToList();

        (var appointments, var orgUnits) = GetCompactMobileImplementors(pendingDelegations);

        var appointment = appointments.FirstOrDefault(x => x.Id == profile.Appointment.Id);

        // Sorting on a boolean in descending order moves the matching appointment to the front.
        // When the profile's appointment is not among the pending signers, the list is replaced by
        // the owners of the task's slots.
        appointments = appointment is not null ? appointments.OrderByDescending(x => x == appointment).ToArray() : slots.Select(x => x.Owner!.ToMobileDTO()).ToArray();

        var orgUnit = orgUnits.FirstOrDefault(x => profile.Appointment.IsInOrgUnit(x.Id));

        // When no pending org unit contains the profile's appointment, no org units are returned
        // at all.
        orgUnits = orgUnit is not null ? orgUnits.OrderByDescending(x => x == orgUnit).ToArray() : [];

        return (appointments, orgUnits);
    }

    public SignatureSlotMobileDTO[] GetDetailedMobileImplementors(Document document, ImplementationTask task, Profile profile)
    {
        var delegations = document.GetImplementationTaskDelegations(task).Where(x => x.IsAssignedToAppointment()).ToList();

        if (delegations.Any())
        {
            return delegations.SelectMany(x =>
            {
                return new SignatureSlotMobileDTO[]
                {
                    x.Slot!.ToSignatureSlotMobileDTO(),
                    x.GranterDelegation?.ToSignatureSlotMobileDTO(),
                    x.ToSignatureSlotMobileDTO()
                }
                .Union(x.GetEndResponsiblesDelegations(false).Select(d => d.ToSignatureSlotMobileDTO()));
            })
            .Where(x => x is not null)
            .ToArray();
        }

        var slots = document.GetImplementationTaskSlots(task);

        if (slots.Any())
        {
            return slots.SelectMany(GetDetailedMobileImplementors).ToArray();
        }

        // Reached only when the task has no slots; unlike the first branch, this takes every
        // delegation of the task, not just those assigned to an appointment.
        return document.Implementation.SelectMany(x => x.Delegations).Where(x => x.Task == task).Select(x => x.ToSignatureSlotMobileDTO()).ToArray();
    }

    public SignatureSlotMobileDTO[] GetDetailedMobileImplementors(Document document, ImplementationSlot slot, Profile profile)
    {
        return GetDetailedMobileImplementors(slot).ToArray();
    }

    private IEnumerable<SignatureSlotMobileDTO> GetDetailedMobileImplementors(ImplementationSlot slot)
    {
        // The slot's own entry comes first, followed by one entry per pending end-responsible
        // delegation.
        var pendingDelegationSlots = slot
            .GetEndResponsiblesDelegations(false)
            .Select(x => x.ToSignatureSlotMobileDTO())
            .Prepend(slot.ToSignatureSlotMobileDTO());

        return pendingDelegationSlots.ToArray();
    }

    private (AppointmentMobileDTO[], OrgUnitMobileDTO[]) GetCompactMobileImplementors(IEnumerable<ImplementationDelegation> delegations)
    {
        (var appointmentDelegation, var orgUnitDelegation) = delegations.Fork(x => x.IsAssignedToAppointment());

        // Delegations assigned to an appointment are shown by their signer, and all others by
        // their signer org unit.
        var appointmentMobileDTOs = appointmentDelegation.Select(x => x.Signer!.ToMobileDTO()).ToArray();

        var orgUnitMobileDTOs = orgUnitDelegation.Select(x => x.SignerOrgUnit!.ToMobileDTO()).ToArray();

        return (appointmentMobileDTOs, orgUnitMobileDTOs);
    }
}

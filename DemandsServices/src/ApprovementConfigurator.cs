/*
 * Turns configured approvers of several kinds into appointments and adds outer approvement slots
 * to a document for them. SetApprovement resolves each approver through GetAppointment, drops
 * editable ones no longer among the command's outer approvers, and merges in outer approvers not
 * already covered. It then adds a slot for each in ascending Order through
 * AddOuterApprovementIfPossible. FillBlank copies the read-only flags of configured approvers onto
 * the matching outer approvers. ValidateApprover reports as a (success, message) pair whether an
 * approver's Id points at an existing entity of its type.
 */
using System.Linq;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Extensions;
using Demands.Services.Extensions;
using Microsoft.Extensions.Logging;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using System;
using System.Collections.Generic;

namespace Demands.Services
{
    /// <inheritdoc />
    public class ApprovementConfigurator : IApprovementConfigurator
    {
        private IAppointmentService _appointmentService;
        private IEmployeeService _employeeService;
        private IOrgUnitService _orgUnitService;

        /// <inheritdoc />
        public ApprovementConfigurator(
            IAppointmentService appointmentService,
            IEmployeeService employeeService,
            ILogger<ApprovementConfigurator> logger,
            IOrgUnitService orgUnitService)
        {
            _appointmentService = appointmentService;
            _employeeService = employeeService;
            _orgUnitService = orgUnitService;
        }

        /// <inheritdoc />
        public void SetApprovement(IEnumerable<Approver> approvers, EditBaseDocumentCommand args)
        {
            var document = args.Document;

            // Each approver is paired with its resolved appointment, which can be null (for
            // instance when the document type has no default inner chief). ToList makes the
            // service lookups run once, because configApprovers is enumerated again inside the
            // filter lambda below for every outer approver.
            var configApprovers = approvers
                .Select(x => (x, GetAppointment(x, document)))
                .Where(x => FilterDeletedApprovers(x, args))
                .ToList();

            // Outer approvers whose appointment Id matches none of the resolved configured
            // appointments get a synthetic Approver carrying only their Order; null appointments
            // are skipped when collecting Ids. Example: configured A with Order 1 and an outer
            // approver B with Order 2 and a different appointment give slots for A, then B.
            configApprovers
                .Union(args.OuterApprovers
                    .Where(x => !configApprovers.Where(a => a.Item2 != null).Select(a => a.Item2.Id).Contains(x.Appointment.Id))
                    .Select(x => (new Approver { Order = x.Order }, x.Appointment)))
                .OrderBy(x => x.Item1.Order)
                .ForEach(x =>
                {
                    // Null appointments, the author's own appointment and appointments that
                    // already own an approvement are skipped by the helper, not here.
                    AddOuterApprovementIfPossible(document, x.Item2, x.Item1.Order);
                });
        }

        /// <inheritdoc />
        public void FillBlank(IEnumerable<Approver> approvers, EditBaseDocumentCommand args)
        {
            // Null appointments are dropped, and DistinctBy keeps the first approver per
            // appointment so ToDictionary does not throw on a duplicate key.
            var approverByAppointment = approvers
                .Select(x => (appointment: GetAppointment(x, args.Document), approver: x))
                .Where(x => x.appointment != null)
                .DistinctBy(x => x.appointment)
                .ToDictionary(x => x.appointment, x => x.approver);

            args.OuterApprovers.ForEach(x =>
            {
                // An outer approver with no configured counterpart keeps its current flags.
                if (!approverByAppointment.TryGetValue(x.Appointment, out var approver))
                {
                    return;
                }
                x.IsReadOnly = approver.IsReadOnly;
                x.IsOrderReadOnly = approver.IsOrderReadOnly;
            });
        }

        /// <inheritdoc />
        public Appointment GetAppointment(Approver approver, Document document)
        {
            // Employee gives the employee's main appointment, OrgUnit the unit's boss appointment,
            // Appointment the appointment itself, and StaffPosition the appointment for that
            // position. InnerChief takes the document type's default and is the only case that
            // ignores Id; the other four throw InvalidOperationException when Id is null. An
            // unknown type throws SwitchExpressionException.
            Appointment appointment = approver.Type switch
            {
                ApproverType.Employee => _employeeService.GetEmployee(approver.Id!.Value).MainAppointment,
                ApproverType.OrgUnit => _orgUnitService.Get(approver.Id!.Value).BossAppointment,
                ApproverType.Appointment => _appointmentService.Get(approver.Id!.Value),
                ApproverType.StaffPosition => _appointmentService.GetByStaffPosition(approver.Id!.Value),
                ApproverType.InnerChief => document.Type.GetDefaultInnerChiefApprover(document),
                _ => throw new System.Runtime.CompilerServices.SwitchExpressionException(approver.Type),
            };
            return appointment;
        }

        /// <inheritdoc />
        public (bool, string) ValidateApprover(Approver approver, Document document)
        {
            // The Id check runs for every type, so even InnerChief, which never reads Id, fails
            // validation without one.
            if (!approver.Id.HasValue)
            {
                return (false, "Approver has no id");
            }
            // Each case checks the same entity that GetAppointment would read, but through lookups
            // that report absence by false or null. The failure message names the Id and Type.
            switch (approver.Type)
            {
                case ApproverType.Employee:
                    if (!_employeeService.TryGetEmployee(approver.Id!.Value, out var employee))
                    {
                        return (false, $"Approver {nameof(approver.Id)}={approver.Id}, {nameof(approver.Type)}={approver.Type} has no related {nameof(Employee)}");
                    }
                    break;
                case ApproverType.OrgUnit:
                    var orgUnit = _orgUnitService.GetOrNull(approver.Id!.Value);
                    if (orgUnit == null)
                    {
                        return (false, $"Approver {nameof(approver.Id)}={approver.Id}, {nameof(approver.Type)}={approver.Type} has no related {nameof(OrgUnit)}");
                    }
                    break;
                case ApproverType.Appointment:
                    if (!_appointmentService.TryGet(approver.Id!.Value, out var appointment))
                    {
                        return (false, $"Approver {nameof(approver.Id)}={approver.Id}, {nameof(approver.Type)}={approver.Type} has no related {nameof(Appointment)}");
                    }
                    break;
                case ApproverType.StaffPosition:
                    var staffPosition = _appointmentService.GetByStaffPosition(approver.Id!.Value);
                    if (staffPosition == null)
                    {
                        return (false, $"Approver {nameof(approver.Id)}={approver.Id}, {nameof(approver.Type)}={approver.Type} has no related {nameof(ApproverType.StaffPosition)}");
                    }
                    break;
                case ApproverType.InnerChief:
                    var innerChief = document.Type.GetDefaultInnerChiefApprover(document);
                    if (innerChief == null)
                    {
                        return (false, $"Approver {nameof(approver.Id)}={approver.Id}, {nameof(approver.Type)}={approver.Type} has no related {nameof(ApproverType.InnerChief)}");
                    }
                    break;
                default:
                    throw new System.Runtime.CompilerServices.SwitchExpressionException(approver.Type);
            }
            // Success carries a null message.
            return (true, null);
        }

        /// <summary>
        /// A pair is kept when the command has no outer approvers or the approver is read-only. An
        /// editable approver survives only if its appointment is among the outer approvers.
        /// Example: an editable approver resolving to appointment X is dropped when the outer list
        /// holds only Y.
        /// </summary>
        private static bool FilterDeletedApprovers((Approver, Appointment) valueTuple, EditBaseDocumentCommand args)
        {
            if (args.OuterApprovers.IsEmpty())
            {
                return true;
            }
            if (!valueTuple.Item1.IsReadOnly)
            {
                return args.OuterApprovers.Select(x => x.Appointment).Contains(valueTuple.Item2);
            }
            return true;
        }

        /// <summary>
        /// The guards run in order: a null appointment, the author's own appointment, then an
        /// appointment that already owns an entry in document.Approvement; any of them leaves the
        /// document unchanged.
        /// </summary>
        private static void AddOuterApprovementIfPossible(Document document, Appointment appointment, int? order = null)
        {
            if (appointment == null)
            {
                return;
            }
            if (document.AuthorProfile.Appointment == appointment)
            {
                return;
            }
            if (document.Approvement.Any(x => x.Owner == appointment))
            {
                return;
            }
            document.AddOuterApprovementSlot(appointment, order);
        }
    }
}

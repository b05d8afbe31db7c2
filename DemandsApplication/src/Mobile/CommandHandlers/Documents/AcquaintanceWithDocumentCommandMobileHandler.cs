/*
 * Builds the mobile draft for acknowledging a document, and executes the acknowledgement together
 * with up to four optional follow-up commands. FillDraft offers the set-oneself-implementor
 * command only when its own checks pass, and both the set-responsibles and the implement commands
 * require that offer first. ExecuteAsync runs the commands in a fixed order: acknowledgement, then
 * sending to acquaintance, then setting oneself as implementor. The responsibles and implement
 * commands run last because they take the NewImplementationSlot reported by the
 * set-oneself-implementor command. When the user leaves the comment blank, one is generated from
 * the chosen acquaintances and responsibles.
 */
using System.Text;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils.Declensions;
using Demands.Services.Profiles;

namespace Demands.Application.Mobile.CommandHandlers.Documents
{
	public class AcquaintanceWithDocumentCommandMobileHandler : DocumentCommandMobileHandler<AcquaintanceWithDocumentCommand, AcquaintanceWithDocumentCommandMobileDTO>
    {
        public AcquaintanceWithDocumentCommandMobileHandler(IUserService userService, IDocumentService documentService)
            : base(userService, documentService) { }

        protected override void FillDraft(AcquaintanceWithDocumentCommandMobileDTO draft, AcquaintanceWithDocumentCommand command)
        {
            draft.SendToAcquaintanceCommand = command.CreateNestedCommand2<SendToAcquaintanceDocumentCommand>()?.ToMobileDTO<SendToAcquaintanceDocumentCommandMobileDTO>();
            draft.SetOneselfImplementorCommand = this.GetSetOneselfImplementor(command);
            draft.SetResponsiblesCommand = this.GetSetResponsibles(command);
            draft.ImplementCommand = this.GetImplement(command);
            // The custom title is used only if the document has no implementation entries, the
            // self-implementor option is offered, and the profile's appointment is a top manager;
            // otherwise CommandTitle is null.
            draft.CommandTitle = command.Document.Implementation.IsEmpty() && draft.SetOneselfImplementorCommand != null && command.Profile.Appointment.IsTopManager() ? "Расписать" : null;
        }

        protected override async Task ExecuteAsync(AcquaintanceWithDocumentCommandMobileDTO mobileDTO, Document document, CancellationToken ct)
        {
            var command = mobileDTO.FromMobileDTO<AcquaintanceWithDocumentCommand>(document);
            // The send-to-acquaintance command is built before the comment so that the generated
            // text lists the final, filtered acquaintance names.
            var sendToAcquaintanceCommand = this.GetSendToAcquaintance(mobileDTO, document);
            command.Comment = command.Comment.IsNullOrWhiteSpace() ? this.GenerateAcquaintanceWithDocumentComment(sendToAcquaintanceCommand, mobileDTO) : command.Comment;
            await DocumentService.ExecuteCommand(command);
            // The send-to-acquaintance command is skipped when filtering leaves no appointments,
            // for example when every chosen acquaintance was also picked as a responsible.
            if (sendToAcquaintanceCommand != null && sendToAcquaintanceCommand.AcquaintanceAppointments.Any())
                await DocumentService.ExecuteCommand(sendToAcquaintanceCommand);
            if (mobileDTO.SetOneselfImplementorCommand != null)
            {
                var setOneselfImplementorCommand = mobileDTO.SetOneselfImplementorCommand.FromMobileDTO<SetOneselfImplementorDocumentCommand>(document);
                await DocumentService.ExecuteCommand(setOneselfImplementorCommand);
                if (mobileDTO?.SetResponsiblesCommand != null)
                {
                    var setResponsiblesCommand = mobileDTO.SetResponsiblesCommand.FromMobileDTO<SetResponsiblesDocumentCommand>(document);
                    // This binds the responsibles to the implementation slot reported by the
                    // command executed just above, so it must run after that command.
                    setResponsiblesCommand.Slot = setOneselfImplementorCommand.NewImplementationSlot;
                    await DocumentService.ExecuteCommand(setResponsiblesCommand);
                }
                if (mobileDTO?.ImplementCommand != null)
                {
                    var implementCommand = mobileDTO.ImplementCommand.FromMobileDTO<ImplementDocumentCommand>(document);
                    // This uses the same slot as the responsibles, so both commands act on the
                    // implementation created for this profile.
                    implementCommand.Slot = setOneselfImplementorCommand.NewImplementationSlot;
                    await DocumentService.ExecuteCommand(implementCommand);
                }
            }
        }

        /// <summary>
        /// Returns null when no nested send command was supplied. Appointments already chosen as
        /// responsibles are dropped, since they receive the work instead: acquaintances A and B
        /// with responsible B leave only A. The document action then replaces the list with its
        /// GetAppointmentsToAcquaint result.
        /// </summary>
        private SendToAcquaintanceDocumentCommand GetSendToAcquaintance(AcquaintanceWithDocumentCommandMobileDTO MobileDTO, Document document)
        {
            if (MobileDTO.SendToAcquaintanceCommand == null)
                return null;
            var command = MobileDTO.SendToAcquaintanceCommand.FromMobileDTO<SendToAcquaintanceDocumentCommand>(document);
            if (MobileDTO.SetResponsiblesCommand != null)
                command.AcquaintanceAppointments = command.AcquaintanceAppointments.Where(x => MobileDTO.SetResponsiblesCommand.Responsibles.All(r => r.Appointment == null || r.Appointment.Id != x.Id)).ToList();
            command.AcquaintanceAppointments = (this.DocumentService.GetActionFor<SendToAcquaintanceDocumentCommand>(document, command.Profile) as ISendToAcquaintanceDocumentAction).GetAppointmentsToAcquaint(command);
            return command;
        }

        /// <summary>
        /// Returns null only when neither nested command was supplied; otherwise it can return an
        /// empty string if both name lists and the comment are empty. The text has up to three
        /// lines in this order: acquaintances in the accusative case, responsibles in the dative
        /// case followed by the "in work" phrase, and then the user's own send comment.
        /// </summary>
        private string GenerateAcquaintanceWithDocumentComment(SendToAcquaintanceDocumentCommand command, AcquaintanceWithDocumentCommandMobileDTO MobileDTO)
        {
            if (MobileDTO.SendToAcquaintanceCommand == null && MobileDTO.SetResponsiblesCommand == null)
                return null;
            var declension = Service<IDeclensionService>.GetInstance();
            var appointmentService = Service<IAppointmentService>.GetInstance();
            var acquaintanceNames = (command == null ? new List<Employee>() : command.AcquaintanceAppointments.Select(x => x.Employee)).Select(x => declension.LastNameWithInitials(x, Core.DeclensionCase.Accusative)).ToList();
            var comment = MobileDTO.SendToAcquaintanceCommand?.Comment;
            // Responsibles without an appointment are skipped. Each remaining appointment is
            // loaded through the appointment service to reach its employee.
            var implementerNames = (MobileDTO.SetResponsiblesCommand == null ? new List<Employee>() : MobileDTO.SetResponsiblesCommand.Responsibles.Select(x => x.Appointment).Where(x => x != null).Select(x => appointmentService.Get(x.Id)).Select(x => x.Employee)).Select(x => declension.LastNameWithInitials(x, Core.DeclensionCase.Dative)).ToList();
            StringBuilder sb = new StringBuilder();
            if (acquaintanceNames.Any())
                sb.AppendLine("Ознакомить " + acquaintanceNames.ToCommaSeparatedString());
            if (implementerNames.Any())
                sb.AppendLine(implementerNames.ToCommaSeparatedString() + " в работу");
            if (!comment.IsNullOrWhiteSpace())
                sb.AppendLine(comment);
            return sb.ToString();
        }

        /// <summary>
        /// Offers an implement command with a fixed comment, but only when the profile has the
        /// Implementer permission, the self-implementor option is offered, and the delegation
        /// allows the implement command.
        /// </summary>
        private ImplementDocumentCommandMobileDTO GetImplement(AcquaintanceWithDocumentCommand command)
        {
            var document = command.Document;
            var profile = command.Profile;
            if (!ProfileContexts.For(profile).Permissions.Contains(ProfilePermission.Implementer))
                return null;
            if (this.GetSetOneselfImplementor(command) == null)
                return null;
            if (!command.CanPassDelegation<ImplementDocumentCommand>())
                return null;

            var refusalCommand = new ImplementDocumentCommand
            {
                CommandDelegation = command.CommandDelegation,
                Document = document,
                Profile = profile,
                Comment = "Ответа не требует"
            };
            return refusalCommand.ToMobileDTO<ImplementDocumentCommandMobileDTO>();
        }

        /// <summary>
        /// Returns null unless every condition holds. The document is on acquaintance, registered,
        /// or acquaintance-accepted. The profile does not already own an implementation entry. The
        /// profile is either the boss of the author's org unit or an acquaintance owner. The
        /// delegation permits the command. The mapped action is available to this profile on
        /// mobile.
        /// </summary>
        private SetOneselfImplementorDocumentCommandMobileDTO GetSetOneselfImplementor(AcquaintanceWithDocumentCommand command)
        {
            var document = command.Document;
            var profile = command.Profile;
            if (!document.State.In(DocumentState.OnAcquaintance, DocumentState.Registered, DocumentState.AcquaintanceAccepted))
                return null;
            if (document.Implementation.Any(x => x.Owner == profile.Appointment))
                return null;
            // Despite the variable name, this holds the boss appointment of the author's org unit,
            // not the author's own appointment.
            var authorAppointment = document.AuthorProfile.Appointment.OrgUnit.BossAppointment;
            var isAuthorOrgUnitBoss = profile.Appointment == authorAppointment;
            var acquaintances = document.Acquaintance.Select(x => x.Owner).Contains(profile.Appointment);
            if (!isAuthorOrgUnitBoss
                && !acquaintances)
                return null;
            if (!command.CanPassDelegation<SetOneselfImplementorDocumentCommand>())
                return null;

            var setOneselfImplementorAction = document.Type.CommandTypeActionMap.GetValueOrDefault(typeof(SetOneselfImplementorDocumentCommand));
            if (!document.GetActionsFor(profile, WellKnownApplication.Mobile).Contains(setOneselfImplementorAction))
                return null;
            // Single() throws unless the action yields exactly one blank.
            var setOneselfImplementorCommand = setOneselfImplementorAction.CreateBlanks(document, profile, true).Single();
            setOneselfImplementorCommand.CommandDelegation = command.CommandDelegation;
            return setOneselfImplementorCommand.ToMobileDTO<SetOneselfImplementorDocumentCommandMobileDTO>();
        }

        /// <summary>
        /// Offered only to document managers whose document action implements
        /// ISetResponsiblesDocumentAction, and only alongside the self-implementor option.
        /// AutoImplement is preset to true.
        /// </summary>
        private SetResponsiblesDocumentCommandMobileDTO GetSetResponsibles(AcquaintanceWithDocumentCommand command)
        {
            var document = command.Document;
            var profile = command.Profile;
            if (!ProfileContexts.For(profile).Permissions.Contains(ProfilePermission.DocumentManager))
                return null;
            if (this.DocumentService.GetActionFor<SetResponsiblesDocumentCommand>(document, profile) is not ISetResponsiblesDocumentAction)
                return null;
            if (this.GetSetOneselfImplementor(command) == null)
                return null;
            if (!command.CanPassDelegation<SetResponsiblesDocumentCommand>())
                return null;

            var setResponsiblesCommand = new SetResponsiblesDocumentCommand
            {
                CommandDelegation = command.CommandDelegation,
                Document = document,
                Profile = profile,
                AutoImplement = true
            };
            return setResponsiblesCommand.ToMobileDTO<SetResponsiblesDocumentCommandMobileDTO>();
        }
    }
}

/*
 * Converts an ImplementationDelegation into the generic signature-slot DTO, in one direction only.
 * Convert builds the subtitle list in a fixed order: assignee details, then state text, then a
 * registration line for Default signer profiles, then a deadline line for open states. GetTitle
 * and GetDetailsText both branch on how the delegation is assigned: to an appointment, an org unit
 * or an org group. Any other case throws InvalidOperationException, so every delegation converted
 * here must match one of those three. Texts are built by IActivityTextEngine and IPostNameService,
 * which are fetched through the service locator.
 */
using AutoMapper;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Signatures;
using MobileImplementationState = Demands.Mobile.DTO.Signatures.Implementations.ImplementationState;
using Demands.Services.LanguageUtils;
using Demands.Services.PostNames;
using System;
using System.Collections.Generic;

namespace Demands.Core.Converters.Mobile.Signature
{
    public class ImplementationDelegationSignatureSlotMobileDTOConverter : AutomapperMobileDTOConverter<ImplementationDelegation, SignatureSlotMobileDTO>
    {
        /// <summary>
        /// The expression body calls GetInstance on every access.
        /// </summary>
        private static IActivityTextEngine TextEngine => Service<IActivityTextEngine>.GetInstance();

        private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<ImplementationDelegation, SignatureSlotMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            // ConvertUsing hands the whole DTO construction to Convert, so AutoMapper's
            // member-by-member mapping is not used for this pair.
            config.ConvertUsing(Convert);
        }

        private SignatureSlotMobileDTO Convert(ImplementationDelegation delegation, SignatureSlotMobileDTO a)
        {
            var subtitles = new List<string>
            {
                GetDetailsText(delegation),
                GetStateText(delegation),
            };
            // If there is no signature or no signer profile, the null-conditional chain yields
            // null, the comparison is false, and no registration line is added.
            if (delegation.Signature?.SignerProfile?.Type == ProfileType.Default)
            {
                subtitles.Add(GetRegisteredText(delegation));
            }

            // This test reads the stored ImplementationState, while the state text and the icon
            // use GetCalculatedImplementationState, so the two can disagree about whether a
            // deadline line appears.
            if (delegation.Deadline.HasValue && delegation.ImplementationState.In(ImplementationState.None, ImplementationState.OnOwner, ImplementationState.OnDelegater))
            {
                subtitles.Add(GetDeadlineText(delegation));
            }

            // The domain state is converted by name. Every calculated state needs a mobile enum
            // member with the same name, or Enum.Parse throws ArgumentException.
            var state = Enum.Parse<MobileImplementationState>(delegation.GetCalculatedImplementationState().ToString());
            return new SignatureSlotMobileDTO
            {
                Id = delegation.Id,
                Icon = IconMobileDTO.ImplementationStates(state),
                Title = GetTitle(delegation),
                Subtitles = subtitles.ToArray(),
                Comment = delegation.Signature?.Comment,
            };
        }

        private string GetTitle(ImplementationDelegation delegation)
        {
            if (delegation.IsAssignedToAppointment())
            {
                 return delegation.Signer.Employee.GetFullName();
            }

            if (delegation.IsAssignedToOrgUnit())
            {
                return delegation.SignerOrgUnit.GetFullName();
            }

            if (delegation.IsAssignedToOrgGroup())
            {
                return delegation.SignerOrgGroup.Name;
            }

            // Reached only when none of the three assignment checks holds. GetDetailsText has the
            // same check order and the same fallback.
            throw new InvalidOperationException();
        }

        private string GetDetailsText(ImplementationDelegation delegation)
        {
            if (delegation.IsAssignedToAppointment())
            {
                var phones = delegation.Signer.Employee.Phones.ToCommaSeparatedString();
                // Post name with organization, built with the flag set to false, followed by the
                // owner's phones joined with commas.
                return PostNameService.GetFullPostNameWithOrganization(delegation.Signer, false) + ", тел " + phones;
            }

            if (delegation.IsAssignedToOrgUnit())
            {
                var orgUnit = delegation.SignerOrgUnit;
                // If the org unit has no Boss, this returns null, and that null stays as an entry
                // in the Subtitles array.
                return orgUnit.Boss?.GetLastNameWithInitials();
            }

            if (delegation.IsAssignedToOrgGroup())
            {
                return delegation.SignerOrgGroup.Description;
            }

            throw new InvalidOperationException();
        }

        private string GetDeadlineText(ImplementationDelegation delegation)
        {
            // Convert calls this only when Deadline has a value. The format gives the day, the
            // full month name and a four-digit year in the current culture.
            return $"Выполнить до {delegation.Deadline:d MMMM yyyy}";
        }

        private string GetRegisteredText(ImplementationDelegation delegation)
        {
            var title = $"Зарегистрировал[e0] [0] {delegation.Signature.Time:d MMMM yyyy в H:mm}";
            // The first person argument is null; only the signer profile's RealEmployee is passed
            // to fill the template markers.
            return TextEngine.Format(title, null, delegation.Signature.SignerProfile.RealEmployee);
        }

        private string GetStateText(ImplementationDelegation delegation)
        {
            // None and OnOwner share the assignment text, which is stamped with delegation.Date.
            // OnDelegater uses StartDate instead.
            switch (delegation.GetCalculatedImplementationState())
            {
                case ImplementationState.None:
                case ImplementationState.OnOwner:
                    return TextEngine.Format($"Назначен[e0] {delegation.Date:d MMMM yyyy в H:mm}", delegation.Signer);
                case ImplementationState.OnDelegater:
                    return TextEngine.Format($"Взял[e0] в работу {delegation.StartDate:d MMMM yyyy в H:mm}", delegation.Signer);
                case ImplementationState.Executed:
                    // An executed delegation without a signature gets a fixed text with no name or
                    // time.
                    if (delegation.Signature == null)
                    {
                        return "Исполнено";
                    }
                    // EDI and SKB profiles use the template with the extra [1] and [e1] markers,
                    // which are filled from the signer profile's RealEmployee. Other profiles use
                    // the template that refers only to the signer.
                    var title1 = delegation.Signature.SignerProfile.Type.In(ProfileType.EDI, ProfileType.SKB) ?
                        $"Исполнил[e1] [1] {delegation.Signature.Time:d MMMM yyyy в H:mm}" :
                        $"Исполнил[e0] {delegation.Signature.Time:d MMMM yyyy в H:mm}";
                    return TextEngine.Format(title1, delegation.Signer, delegation.Signature.SignerProfile.RealEmployee);
                case ImplementationState.Denied:
                    if (delegation.Signature == null)
                    {
                        return "Отказано в исполнении";
                    }

                    var title2 = delegation.Signature.SignerProfile.Type.In(ProfileType.EDI, ProfileType.SKB)
                        ? $"Отказал[e1]ся от исполнения [1] {delegation.Signature.Time:d MMMM yyyy в H:mm}"
                        : $"Отказал[e0]ся от исполнения {delegation.Signature.Time:d MMMM yyyy в H:mm}";
                    return TextEngine.Format(title2, delegation.Signer, delegation.Signature.SignerProfile.RealEmployee);
                case ImplementationState.Cancelled:
                    return "Исполнение отменено";
                default:
                    // Any state without a case here, such as a newly added enum value, throws
                    // instead of producing empty text.
                    throw new ArgumentOutOfRangeException("ImplementationState");
            }
        }
    }
}

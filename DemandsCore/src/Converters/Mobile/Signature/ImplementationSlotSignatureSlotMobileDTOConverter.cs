/*
 * Converts an ImplementationSlot into the generic signature-slot DTO, in one direction only. The
 * slot's owner is always an appointment: the title is the owner's full name, and the first
 * subtitle joins the owner's post name with a phone entry. As in the delegation converter, the
 * state text, an optional registration line and an optional deadline line follow. Unlike that
 * converter, the state comes from the stored ImplementationState and not a calculated one.
 * Delegated work gets its own icon and text, and ShowRealSigner decides whether the executed or
 * denied text also names the profile's real employee.
 */
using AutoMapper;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Signatures;
using MobileImplementationState = Demands.Mobile.DTO.Signatures.Implementations.ImplementationState;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils;
using Demands.Services.PostNames;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Converters.Mobile.Signature
{
    public class ImplementationSlotSignatureSlotMobileDTOConverter : AutomapperMobileDTOConverter<ImplementationSlot, SignatureSlotMobileDTO>
    {
        private static IActivityTextEngine TextEngine => Service<IActivityTextEngine>.GetInstance();

        private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<ImplementationSlot, SignatureSlotMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ConvertUsing(Convert);
        }

        private SignatureSlotMobileDTO Convert(ImplementationSlot slot, SignatureSlotMobileDTO a)
        {
            var phones = slot.Owner.Employee.Phones.ToCommaSeparatedString();
            // With no phones this becomes an empty string, which the Where filter below then
            // removes.
            var phonesString = phones.IsNullOrWhiteSpace() ? string.Empty : "тел. " + phones;
            var subtitles = new List<string>
            {
                new[]
                    {
                        PostNameService.GetFullPostNameWithOrganization(slot.Owner, true), phonesString
                    }
                    .Where(s => !s.IsNullOrWhiteSpace())
                    .ToCommaSeparatedString(),
                GetStateText(slot),
            };
            if (slot.Signature?.SignerProfile?.Type == ProfileType.Default)
            {
                subtitles.Add(GetRegisteredText(slot));
            }

            // The registration and deadline rules are the same as in the delegation converter,
            // with the deadline test on the stored state.
            if (slot.Deadline.HasValue && slot.ImplementationState.In(ImplementationState.None, ImplementationState.OnOwner, ImplementationState.OnDelegater))
            {
                subtitles.Add(GetDeadlineText(slot));
            }

            return new SignatureSlotMobileDTO
            {
                Id = slot.Id,
                Icon = GetIcon(slot),
                Title = slot.Owner.Employee.GetFullName(),
                Subtitles = subtitles.ToArray(),
                Comment = slot.Signature?.Comment
            };
        }

        private string GetDeadlineText(ImplementationSlot slot)
        {
            return $"Выполнить до {slot.Deadline:d MMMM yyyy}";
        }

        private string GetRegisteredText(ImplementationSlot slot)
        {
            var title = $"Зарегистрировал[e0] [0] {slot.Signature.Time:d MMMM yyyy в H:mm}";
            return TextEngine.Format(title, null, slot.Signature.SignerProfile.RealEmployee);
        }

        private IconMobileDTO GetIcon(ImplementationSlot slot)
        {
            // Enum.Parse runs before the delegated check, so a state with no same-named mobile
            // member throws even when the delegated icon would have been returned.
            var state = Enum.Parse<MobileImplementationState>(slot.ImplementationState.ToString());
            // A slot in OnDelegater that has at least one delegation shows the delegated icon. An
            // OnDelegater slot without delegations gets the normal state icon.
            if (slot.ImplementationState == ImplementationState.OnDelegater && slot.Delegations.Any())
            {
                return IconMobileDTO.ImplementationDelegated;
            }

            return IconMobileDTO.ImplementationStates(state);
        }

        private string GetStateText(ImplementationSlot slot)
        {
            switch (slot.ImplementationState)
            {
                case ImplementationState.None:
                case ImplementationState.OnOwner:
                    return TextEngine.Format($"Назначен[e0] {slot.CreateTime:d MMMM yyyy в H:mm}", slot.Owner);
                case ImplementationState.OnDelegater:
                    if (slot.Delegations.Any())
                    {
                        // OrderBy followed by LastOrDefault picks the latest Date among the root
                        // delegations. If there are none, date is null and the interpolation
                        // leaves the time part empty.
                        var date = slot.GetRootDelegations().OrderBy(x => x.Date).LastOrDefault()?.Date;
                        var engine = TextEngine;
                        return engine.Format($"Делегировал[e0] исполнение {date:d MMMM yyyy в H:mm}", slot.Owner);
                    }
                    return TextEngine.Format($"Взял[e0] в работу {slot.StartDate:d MMMM yyyy в H:mm}", slot.Owner);
                case ImplementationState.Executed:
                    // The Executed and Denied branches read slot.Signature and its SignerProfile
                    // directly, so in these states the slot needs a signature with a signer
                    // profile.
                    var title1 = ShowRealSigner(slot)
                        ? $"Исполнил[e1] [1] {slot.Signature.Time:d MMMM yyyy в H:mm}"
                        : $"Исполнил[e0] {slot.Signature.Time:d MMMM yyyy в H:mm}";
                    return TextEngine.Format(title1, slot.Owner, slot.Signature.SignerProfile.RealEmployee);
                case ImplementationState.Denied:
                    var title2 = ShowRealSigner(slot)
                        ? $"Отказал[e1]ся от исполнения [1] {slot.Signature.Time:d MMMM yyyy в H:mm}"
                        : $"Отказал[e0]ся от исполнения {slot.Signature.Time:d MMMM yyyy в H:mm}";
                    return TextEngine.Format(title2, slot.Owner, slot.Signature.SignerProfile.RealEmployee);
                case ImplementationState.Cancelled:
                    // Cancelled gets a fixed text with no person or time.
                    return "Исполнение отменено";
                default:
                    // Any state without a case here throws instead of producing empty text.
                    throw new ArgumentOutOfRangeException("ImplementationState");
            }
        }

        private bool ShowRealSigner(ImplementationSlot slot)
        {
            // The && binds tighter than the ||. The result is true for a Default profile whose
            // RealEmployee is not the owner's employee, and for every EDI or SKB profile. For
            // example, a Default profile signed by the owner personally gives false, and the
            // shorter template is used.
            return slot.Signature.SignerProfile.Type == ProfileType.Default &&
                   slot.Signature.SignerProfile.RealEmployee !=
                   slot.Owner.Employee ||
                   slot.Signature.SignerProfile.Type.In(ProfileType.EDI, ProfileType.SKB);
        }
    }
}

/*
 * Builds a read-only view DTO for one implementation slot. The title is the owner's full name. The
 * subtitle lines cover the owner's post and phones, the current state, an optional registration
 * line and an optional deadline line. The DTO also carries an icon and a formatted comment.
 * AutoMapper is told to send the whole conversion through Convert, and each helper reads the slot
 * and returns one piece of the DTO.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using AutoMapper;

using Demands.Services;
using Demands.Services.LanguageUtils;
using Demands.Services.PostNames;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Application.View;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Converters.View.Signatures
{
    public class ImplementationSlotSignatureSlotViewDTOConverter : AutomapperViewDTOConverter<ImplementationSlot, SignatureSlotViewDTO>
    {
        /// <summary>
        /// Each of these service properties calls Service&lt;T&gt;.GetInstance every time it is
        /// read, and this class keeps no instance of its own.
        /// </summary>
        private static IDocumentCommentFormatter CommentFormatter => Service<IDocumentCommentFormatter>.GetInstance();

        private static IActivityTextEngine TextEngine => Service<IActivityTextEngine>.GetInstance();

        private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<ImplementationSlot, SignatureSlotViewDTO> config)
        {
            base.ConfigureToDTO(config);
            // ConvertUsing replaces member-by-member mapping, so any DTO member that Convert does
            // not set keeps its default value.
            config.ConvertUsing(Convert);
        }

        private SignatureSlotViewDTO Convert(ImplementationSlot slot, SignatureSlotViewDTO a)
        {
            string phoneText = slot.Owner.Employee.Phones.ToCommaSeparatedString();
            string phone = !phoneText.IsNullOrWhiteSpace() ? $"тел. {phoneText}" : string.Empty;
            // The first subtitle joins the post name and the phone text and drops blank parts, so
            // a slot with no phones shows only the post. The second subtitle comes from
            // GetStateText, which throws for an unknown state.
            var subtitles = new List<string>
                            {
                                new string[] { PostNameService.GetFullPostNameWithOrganization(slot.Owner, true), phone }
                                    .Where(s => !s.IsNullOrWhiteSpace()).ToCommaSeparatedString(),
                                GetStateText(slot)
                            };
            // The null-conditional chain skips the registration line when the slot has no
            // signature or no signer profile. GetRegisteredText relies on that check and does not
            // test for null itself.
            if (slot.Signature?.SignerProfile?.Type == ProfileType.Real)
            {
                subtitles.Add(GetRegisteredText(slot));
            }
            // When DeadlinePostponement is null, the lifted comparison null <= Approving is false,
            // so the dereference on the next line runs only for an existing postponement. The
            // check on state depends on the declaration order of DeadlinePostponementState.
            if (slot.Deadline.HasValue && slot.ImplementationState.In(ImplementationState.None, ImplementationState.Waiting, ImplementationState.Performing) && slot.DeadlinePostponement?.State <= DeadlinePostponementState.Approving)
            {
                subtitles.Add(slot.DeadlinePostponement.GetDeadlineText());
            }
            return new SignatureSlotViewDTO
                   {
                       Id = slot.Id,
                       Icon = GetIcon(slot),
                       Title = slot.Owner.Employee.GetFullName(),
                       Subtitles = subtitles.ToArray(),
                       Comment = CommentFormatter.Process(slot.Signature?.Comment, slot.Document)
                   };
        }

        /// <summary>
        /// Formats the signature time as day without a leading zero, full month name, four-digit
        /// year, then hour without a leading zero and minutes. The owner argument is null and the
        /// real employee is the second argument.
        /// </summary>
        private string GetRegisteredText(ImplementationSlot slot)
        {
            string registererText = $"Зарегистрировал[e0] [0] {slot.Signature.Time:d MMMM yyyy в H:mm}";
            string formattedRegistererText = TextEngine.Format(registererText, null, slot.Signature.SignerProfile.RealEmployee);
            return formattedRegistererText;
        }

        private IconViewDTO GetIcon(ImplementationSlot slot)
        {
            // A slot in Performing with at least one delegation gets the delegated icon. Every
            // other case uses the icon for its state.
            return slot.ImplementationState == ImplementationState.Performing && slot.Delegations.Any()
                   ? IconViewDTO.ImplementationDelegated
                   : IconViewDTO.ImplementationStates(slot.ImplementationState);
        }

        private string GetStateText(ImplementationSlot slot)
        {
            switch (slot.ImplementationState)
            {
                case ImplementationState.None:
                case ImplementationState.Waiting:
                    return TextEngine.Format($"Назначен[e0] {slot.CreateTime:d MMMM yyyy в H:mm}", slot.Owner);
                case ImplementationState.Performing:
                    if (slot.Delegations.Any())
                    {
                        // If GetRootDelegations yields nothing, lastDelegation is null and the
                        // interpolated date becomes an empty string instead of throwing.
                        var lastDelegation = slot.GetRootDelegations().OrderBy(x => x.Date).LastOrDefault();
                        var textEngine = TextEngine;
                        return textEngine.Format($"Делегировал[e0] исполнение {lastDelegation?.Date:d MMMM yyyy в H:mm}", slot.Owner);
                    }

                    return TextEngine.Format($"Взял[e0] в работу {slot.StartDate:d MMMM yyyy в H:mm}", slot.Owner);
                case ImplementationState.Signed:
                    // Signed and Rejected read slot.Signature and its SignerProfile without null
                    // checks, so those states need a signature. ShowRealSigner picks the template
                    // with the [1] and [e1] markers; otherwise the [e0] template is used.
                    string signerInfo = ShowRealSigner(slot) ? $"Исполнил[e1] [1] {slot.Signature.Time:d MMMM yyyy в H:mm}" : $"Исполнил[e0] {slot.Signature.Time:d MMMM yyyy в H:mm}";
                    return TextEngine.Format(signerInfo, slot.Owner, slot.Signature.SignerProfile.RealEmployee);
                case ImplementationState.Rejected:
                    string rejecterInfo = ShowRealSigner(slot) ? $"Отказал[e1]ся от исполнения [1] {slot.Signature.Time:d MMMM yyyy в H:mm}" : $"Отказал[e0]ся от исполнения {slot.Signature.Time:d MMMM yyyy в H:mm}";
                    return TextEngine.Format(rejecterInfo, slot.Owner, slot.Signature.SignerProfile.RealEmployee);
                case ImplementationState.Canceled:
                    return "Исполнение отменено";
                default:
                    // Any ImplementationState value without a case lands here.
                    throw new ArgumentOutOfRangeException(nameof(ImplementationState));
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||. For example, a Real profile whose employee is the
        /// owner gives false, a Real profile of another employee gives true, and Consequence or
        /// System gives true whoever the employee is.
        /// </summary>
        private bool ShowRealSigner(ImplementationSlot slot) => slot.Signature.SignerProfile.Type == ProfileType.Real && slot.Signature.SignerProfile.RealEmployee != slot.Owner.Employee || slot.Signature.SignerProfile.Type.In(ProfileType.Consequence, ProfileType.System);
    }
}

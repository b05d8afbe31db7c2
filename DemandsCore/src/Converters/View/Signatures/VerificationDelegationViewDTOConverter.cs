/*
 * Maps verification delegations to view DTOs and adds the child delegation and the slot's
 * signature. Mapping back returns the existing delegation, found by id in the document passed in
 * the context Items under "Document".
 */
using System;
using System.Linq;

using AutoMapper;

using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Core.Converters.View.Signatures
{
    public class VerificationDelegationViewDTOConverter : AutomapperViewDTOConverter<VerificationDelegation, VerificationDelegationViewDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            // The child is the delegation in the same slot whose GranterDelegation has this
            // delegation's id.
            config.CreateMap<VerificationDelegation, VerificationDelegationViewDTO>().ForMember(x => x.ChildDelegation, x => x.MapFrom(d => GetChildDelegation(d))).ForMember(x => x.Signature, x => x.MapFrom(d => d.Slot.Signature));

            config.CreateMap<VerificationDelegationViewDTO, VerificationDelegation>().ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
        }

        public VerificationDelegation GetChildDelegation(VerificationDelegation delegation)
        {
            // Returns null when there is no child and throws if more than one delegation names
            // this one as granter.
            return delegation.Slot.Delegations.SingleOrDefault(x => x.GranterDelegation?.Id == delegation.Id);
        }

        private VerificationDelegation Get(Document document, Guid id)
        {
            // Searches the delegations of every verification. SingleOrDefault gives null when none
            // match and throws on duplicate ids.
            return document.Verification.SelectMany(x => x.Delegations).SingleOrDefault(x => x.Id == id);
        }

        private VerificationDelegation Get(Document document, VerificationDelegationViewDTO dto)
        {
            // A null DTO maps to null without reading the document.
            return dto is null ? default : Get(document, dto.Id);
        }
    }
}

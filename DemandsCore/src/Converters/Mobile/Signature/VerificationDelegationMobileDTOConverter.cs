/*
 * Maps verification delegations to mobile DTOs and resolves incoming DTOs back to existing
 * delegations rather than building new ones. Outbound, each DTO gets the slot's signature and the
 * delegation granted from this one. Inbound, the DTO id is looked up among the delegations of
 * every verification slot of the Document that the caller puts in the mapping context under
 * "Document".
 */
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Signatures;
using Demands.Mobile.DTO.Signatures.Verifications;
using System;
using System.Linq;

namespace Demands.Core.Converters.Mobile.Signature
{
    public class VerificationDelegationMobileDTOConverter : AutomapperMobileDTOConverter<VerificationDelegation, VerificationDelegationMobileDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<VerificationDelegation, VerificationDelegationMobileDTO>()
                .ForMember(x => x.ChildDelegation, x => x.MapFrom(d => GetChildDelegation(d)))
                .ForMember(x => x.Signature, x => x.MapFrom(d => d.Slot.Signature));

            // A missing "Document" context entry makes this throw; a null DTO maps to null.
            config.CreateMap<VerificationDelegationMobileDTO, VerificationDelegation>().ConvertUsing((VerificationDelegationMobileDTO dto, VerificationDelegation x, ResolutionContext c) => Get((Document)c.Items["Document"], dto));
        }

        /// <summary>
        /// The child is the delegation in the same slot whose granter is this one. None gives null;
        /// two such delegations make SingleOrDefault throw.
        /// </summary>
        public VerificationDelegation GetChildDelegation(VerificationDelegation delegation)
        {
            var childDelegations = delegation.Slot.Delegations;
            var Child = childDelegations.SingleOrDefault(x => x.GranterDelegation?.Id == delegation.Id);
            return Child;
        }

        private VerificationDelegation Get(Document document, Guid id)
        {
            // Searches all slots at once, so the id must be unique across the document.
            var result = document.Verification.SelectMany(x => x.Delegations).SingleOrDefault(x => x.Id == id);
            return result;
        }
        
        private VerificationDelegation Get(Document document, VerificationDelegationMobileDTO dto)
        {
            if (dto != null)
                return Get(document, dto.Id);
            return null;
        }
        
    }
}

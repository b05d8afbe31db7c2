/*
 * A map from each signature slot list type to a function that builds its rows from a document and
 * a profile drives both public methods. GetLists loads the document, checks the user's access and
 * runs only the requested providers it knows. GetListTypes runs every provider to report which
 * lists have rows. Most providers fall back to the owner's last name as the final sort key, and
 * two providers read the current User instead of the profile argument.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;

namespace Demands.Application.View
{
    /// <summary>
    /// Builds the signature slot lists of a document as the web client shows them, in display
    /// order: acquaintance (acquainted first), implementation, the preapprovement the user takes
    /// part in, approvement (approved preapprovements before their step), empowerment.
    /// </summary>
    public class SignatureSlotListViewService : BaseService, ISignatureSlotListViewService
    {
        /// <summary>
        /// The key set decides which list types GetLists and GetListTypes know of. Two providers
        /// are instance methods reading User, so the map is filled in the constructor.
        /// </summary>
        private readonly Dictionary<SignatureSlotListType, Func<Document, Profile, List<BaseSignatureSlotViewDTO>>> _listProviders;
        private readonly IDocumentService _documentApi;

        public SignatureSlotListViewService(IDocumentService documentApi)
        {
            _documentApi = documentApi;
            _listProviders = new()
            {
                [SignatureSlotListType.Acquaintance] = GetAcquaintanceList,
                [SignatureSlotListType.PersonalAcquaintance] = GetPersonalAcquaintanceList,
                [SignatureSlotListType.Implementation] = GetImplementationList,
                [SignatureSlotListType.Preapprovement] = GetPreapprovementList,
                [SignatureSlotListType.Approvement] = GetApprovementList,
                [SignatureSlotListType.Empowerment] = GetEmpowermentList
            };
        }

        public async Task<Dictionary<SignatureSlotListType, List<BaseSignatureSlotViewDTO>>> GetLists(Guid documentId, IReadOnlyList<SignatureSlotListType> listTypes)
        {
            var document = await _documentApi.Get(documentId);
            // Every provider receives the profile returned here.
            var profile = document.GetProfileAndEnsureAccess(User.AggregatedProfile);

            // Distinct comes before ToDictionary, which would otherwise throw on a repeated key.
            // Types without a provider are skipped silently, so [Approvement, Approvement] yields
            // one Approvement entry.
            return listTypes
                .Distinct()
                .Where(_listProviders.ContainsKey)
                .ToDictionary(x => x, x => _listProviders[x](document, profile));
        }

        /// <summary>
        /// Each list is built in full just to test whether it has rows, so this costs as much as
        /// building all six lists.
        /// </summary>
        public List<SignatureSlotListType> GetListTypes(Document document, Profile profile)
            => _listProviders.Where(x => x.Value(document, profile).Any()).Select(x => x.Key).ToList();

        /// <summary>
        /// Slots whose sender has no employee are left out rather than matched to a profile without
        /// an employee. Acquainted slots come first, because OrderByDescending puts true before
        /// false. Slots with a null owner name sort first among the rest.
        /// </summary>
        private static List<BaseSignatureSlotViewDTO> GetPersonalAcquaintanceList(Document document, Profile profile)
            => document.Acquaintance
                .Where(x => x.Sender?.Employee != null && x.Sender.Employee == profile.Employee)
                .OrderByDescending(x => x.AcquaintanceState == AcquaintanceState.Acquainted)
                .ThenBy(x => x.Owner?.Employee?.LastName)
                .Select(x => (BaseSignatureSlotViewDTO)x.ToViewDTO())
                .ToList();

        /// <summary>
        /// This uses the same ordering as the personal list, applied to every acquaintance slot.
        /// </summary>
        private static List<BaseSignatureSlotViewDTO> GetAcquaintanceList(Document document, Profile profile)
            => document.Acquaintance
                .OrderByDescending(x => x.AcquaintanceState == AcquaintanceState.Acquainted)
                .ThenBy(x => x.Owner?.Employee?.LastName)
                .Select(x => (BaseSignatureSlotViewDTO)x.ToViewDTO())
                .ToList();

        /// <summary>Slots with a purpose first, then by owner name.</summary>
        private static List<BaseSignatureSlotViewDTO> GetImplementationList(Document document, Profile profile)
        {
            // Types that disallow implementation give an empty list even when slots exist, so
            // GetListTypes never reports Implementation for them.
            if (!document.Type.AllowImplementation)
                return new List<BaseSignatureSlotViewDTO>();

            // Ordering by "Purpose is null" puts false before true, so slots with a purpose come
            // first.
            return document.Implementation
                .OrderBy(x => x.Purpose is null)
                .ThenBy(x => x.Owner?.Employee?.LastName)
                .Select(x => (BaseSignatureSlotViewDTO)x.ToViewDTO())
                .ToList();
        }

        /// <summary>The preapprovement round the user takes part in: its pending and finished slots, oldest first.</summary>
        private List<BaseSignatureSlotViewDTO> GetPreapprovementList(Document document, Profile profile)
        {
            // This finds the first preapprovement slot, across all approvement steps, that has the
            // current user's appointment as a member. A step with null Preapprovement contributes
            // nothing.
            var slot = document.Approvement
                .SelectMany(x => x.Preapprovement ?? new List<PreapprovementSlot>())
                .FirstOrDefault(x => x.HasMember(User.Appointment));
            if (slot is null)
                return new List<BaseSignatureSlotViewDTO>();

            // The whole round of that slot's step is listed, not only the user's slot. States
            // other than pending, signed and approved are left out.
            return slot.ApprovementSlot.Preapprovement
                .Where(x => x.PreapprovementState is PreapprovementState.Pending or PreapprovementState.Signed or PreapprovementState.Approved)
                .OrderBy(x => x.StartDate)
                .Select(x => (BaseSignatureSlotViewDTO)x.ToViewDTO())
                .ToList();
        }

        /// <summary>Steps in workflow order; each step but ratification is preceded by its approved preapprovements.</summary>
        private static List<BaseSignatureSlotViewDTO> GetApprovementList(Document document, Profile profile)
        {
            var result = new List<BaseSignatureSlotViewDTO>();
            // A purpose missing from the workflow gets IndexOf -1, so its steps come before all
            // the listed purposes.
            foreach (var slot in document.Approvement
                         .OrderBy(x => document.Type.ApprovementWorkflow.IndexOf(x.Purpose))
                         .ThenBy(x => x.Order))
            {
                // "Ratification" is the one purpose whose approved preapprovements are not shown.
                if (slot.Purpose != "Ratification")
                    result.AddRange(slot.ApprovedPreapprovement().OrderBy(x => x.StartDate).Select(x => x.ToApprovementSlotViewDTO()));

                // Each step follows its own preapprovements, so a step with two approved
                // preapprovements adds three rows.
                result.Add(slot.ToViewDTO());
            }

            return result;
        }

        /// <summary>The empowerments of the user's profiles, unsigned first.</summary>
        private List<BaseSignatureSlotViewDTO> GetEmpowermentList(Document document, Profile profile)
            => document.Empowerment
                .Where(x => User.AggregatedProfile.Profiles.Any(p => x.HasMember(p.Appointment)))
                .OrderBy(x => x.IsSigned())
                .ThenBy(x => x.Owner?.Employee?.LastName)
                .Select(x => (BaseSignatureSlotViewDTO)x.ToViewDTO())
                .ToList();
    }
}

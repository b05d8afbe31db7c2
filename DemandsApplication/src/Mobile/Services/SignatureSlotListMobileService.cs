/*
 * Builds the mobile lists of signature slots for a document, one list for each
 * SignatureSlotListType. The constructor maps each list type to a private builder that takes the
 * document and a profile and returns DTOs. GetLists loads the document, checks the current user's
 * access and runs each distinct requested builder once. GetListTypes reports which types give a
 * non-empty list, and GetList runs one builder and casts its items. Some builders filter by the
 * current User rather than by the profile argument.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Signatures;
using Demands.Mobile.DTO.Signatures.Acquaintances;
using Demands.Mobile.DTO.Signatures.Approvements;
using Demands.Mobile.DTO.Signatures.Implementations;
using Demands.Services;
using Demands.Services.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Demands.Application.Mobile.Services
{
	public class SignatureSlotListMobileService : BaseService, ISignatureSlotListMobileService
	{
		/// <summary>
		/// All three public methods go through this map. In GetLists and GetList, a type without an
		/// entry makes the indexer throw KeyNotFoundException, while GetListTypes only ever sees
		/// mapped types.
		/// </summary>
		protected readonly Dictionary<SignatureSlotListType, Func<Core.Model.Documents.Document, Core.Model.Profiles.Profile, List<BaseSignatureSlotMobileDTO>>> ListTypeProviderMap;

		private readonly IDocumentService _documentApi;

		public SignatureSlotListMobileService(IDocumentService documentApi)
		{
			_documentApi = documentApi;

			ListTypeProviderMap = new Dictionary<SignatureSlotListType, Func<Core.Model.Documents.Document, Core.Model.Profiles.Profile, List<BaseSignatureSlotMobileDTO>>>
			{
				[SignatureSlotListType.Acquaintance] = GetAcquaintanceList,
				[SignatureSlotListType.PersonalAcquaintance] = GetPersonnalAcquaintanceList,
				[SignatureSlotListType.Implementation] = GetImplementationList,
				[SignatureSlotListType.Preapprovement] = GetPreapprovementList,
				[SignatureSlotListType.Approvement] = GetApprovementList,
				[SignatureSlotListType.Empowerment] = GetEmpowermentList
			};
		}

		public async Task<Dictionary<SignatureSlotListType, List<BaseSignatureSlotMobileDTO>>> GetLists(System.Guid documentId, IReadOnlyList<SignatureSlotListType> listTypes)
		{
			Core.Model.Documents.Document document = await _documentApi.Get(documentId);
			var profile = document.GetProfileAndEnsureAccess(User.AggregatedProfile);

			// Distinct is needed because ToDictionary throws on a duplicate key, so a request of
			// [Approvement, Approvement] gives one entry.
			return listTypes.Distinct().ToDictionary(x => x, x => ListTypeProviderMap[x](document, profile));
		}

		/// <summary>
		/// Every builder runs in full just to test whether its list is empty, so this costs as much
		/// as building all the lists. No access check is made here: the caller supplies the
		/// document and profile.
		/// </summary>
		public List<SignatureSlotListType> GetListTypes(Core.Model.Documents.Document document, Core.Model.Profiles.Profile profile)
		{
			return ListTypeProviderMap
				.Where(x => x.Value(document, profile).Any())
				.Select(x => x.Key)
				.ToList();
		}

		public List<TSignatureSlot> GetList<TSignatureSlot>(Core.Model.Documents.Document document, Core.Model.Profiles.Profile profile, SignatureSlotListType listType)
			where TSignatureSlot : BaseSignatureSlotMobileDTO
		{
			// Cast throws InvalidCastException if the builder's items are not of type
			// TSignatureSlot.
			return ListTypeProviderMap[listType]
				.Invoke(document, profile)
				.Cast<TSignatureSlot>()
				.ToList();
		}

		private List<BaseSignatureSlotMobileDTO> GetPersonnalAcquaintanceList(Core.Model.Documents.Document document, Core.Model.Profiles.Profile profile)
		{
			// Keeps only slots sent by the given profile's employee. Sorting descending on the
			// bool puts acquainted slots first, then orders by the owner's last name.
			return document.Acquaintance
				.Where(x => x.Sender.Employee == profile.Employee)
				.OrderByDescending(x => x.AcquaintanceState == Core.Model.Signatures.AcquaintanceState.Acquainted)
				.ThenBy(x => x.Owner.Employee.LastName)
				.Select(x => x.ToMobileDTO())
				.Cast<BaseSignatureSlotMobileDTO>()
				.ToList();
		}
		
		private List<BaseSignatureSlotMobileDTO> GetAcquaintanceList(Core.Model.Documents.Document document, Core.Model.Profiles.Profile profile)
		{
			return document.Acquaintance
				.OrderByDescending(x => x.AcquaintanceState == Core.Model.Signatures.AcquaintanceState.Acquainted)
				.ThenBy(x => x.Owner.Employee.LastName)
				.Select(x => x.ToMobileDTO())
				.Cast<BaseSignatureSlotMobileDTO>()
				.ToList();
		}

		private List<BaseSignatureSlotMobileDTO> GetImplementationList(Core.Model.Documents.Document document, Core.Model.Profiles.Profile profile)
		{
			var implementationSlots = new List<Core.Model.Signatures.ImplementationSlot>();

			// When the document type does not allow implementation, the result stays empty even if
			// the document has implementation slots.
			if (document.Type.AllowImplementation)
			{
				// Slots with a Purpose come first, because false sorts before true; ties are
				// ordered by ImplementationSlotComparer.
				document.Implementation
					.OrderBy(x => x.Purpose is null)
					.ThenBy(x => x, ImplementationSlotComparer.Instance)
					.ForEach(implementationSlots.Add);
			}

			return implementationSlots
				.Select(x => x.ToMobileDTO())
				.Cast<BaseSignatureSlotMobileDTO>()
				.ToList();
		}

		private List<BaseSignatureSlotMobileDTO> GetPreapprovementList(Core.Model.Documents.Document self, Core.Model.Profiles.Profile profile)
		{
			// Finds the first preapprovement slot, searching all approvement slots, that has the
			// current user's appointment as a member. Its parent approvement slot then supplies
			// the list, so the user sees all sibling preapprovements of that one approvement.
			var preapprovementSlot = self.Approvement
				.SelectMany(x => x.Preapprovement)
				.FirstOrDefault(x => x.HasMember(User.Appointment));

			if (preapprovementSlot is null)
			{
				return new List<BaseSignatureSlotMobileDTO>();
			}

			// Only the Pending, Signed and Approved states are kept, ordered by start date.
			return preapprovementSlot.ApprovementSlot.Preapprovement
				.Where(x => x.PreapprovementState.In(Core.Model.Signatures.PreapprovementState.Pending, Core.Model.Signatures.PreapprovementState.Signed, Core.Model.Signatures.PreapprovementState.Approved))
				.OrderBy(x => x.StartDate)
				.Select(x => x.ToMobileDTO())
				.Cast<BaseSignatureSlotMobileDTO>()
				.ToList();
		}

		private List<BaseSignatureSlotMobileDTO> GetApprovementList(Core.Model.Documents.Document self, Core.Model.Profiles.Profile profile)
		{
			var result = new List<BaseSignatureSlotMobileDTO>();

			// Orders slots by where their Purpose sits in the document type's approvement
			// workflow, then by Order.
			foreach (var approvementSlot in self.Approvement
				.OrderBy(x => self.Type.ApprovementWorkflow.IndexOf(x.Purpose))
				.ThenBy(x => x.Order))
			{
				// Every slot except Ratification has its approved preapprovements added just
				// before the slot itself. For example, slot A with two approved preapprovements
				// yields P1, P2, A.
				if (approvementSlot.Purpose != "Ratification")
				{
					approvementSlot.ApprovedPreapprovement()
						.OrderBy(x => x.StartDate)
						.Select(x => x.ToApprovementSlotMobileDTO())
						.ToList()
						.ForEach(result.Add);
				}

				result.Add(approvementSlot.ToMobileDTO());
			}

			return result;
		}

		private List<BaseSignatureSlotMobileDTO> GetEmpowermentList(Core.Model.Documents.Document document, Core.Model.Profiles.Profile profile)
		{
			// A slot is kept when the appointment of any of the user's aggregated profiles is a
			// member; the profile argument is not used. Unsigned slots come first, then the list
			// is ordered by the owner's last name.
			return document.Empowerment
				.Where(x => User.AggregatedProfile.Profiles.Any(p => x.HasMember(p.Appointment)))
				.OrderBy(x => x.IsSigned())
				.ThenBy(x => x.Owner.Employee.LastName)
				.Select(x => x.ToMobileDTO())
				.Cast<BaseSignatureSlotMobileDTO>()
				.ToList();
		}
	}
}

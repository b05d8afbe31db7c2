/*
 * Maps an implementation delegation to the same signature-slot print DTO used for slots, taking
 * Owner from the delegation's signer and leaving Purpose unmapped. Private resolvers compute the
 * state text, the not-signed-by-owner flag and the scratch flag from the delegation's signature,
 * and each treats a missing signature as unsigned.
 */
using AutoMapper;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Printing.DinkToDPF.DTO;
using Demands.Services.LanguageUtils;

namespace Demands.Core.Converters.Print.Signatures;

public class ImplementationDelegationPrintDTOConverter : AutomapperPrintDTOConverter<ImplementationDelegation, SignatureSlotPrintDTO>
{
	private IActivityTextEngine TextEngine => Service<IActivityTextEngine>.GetInstance();

	protected override void ConfigureToDTO(IMappingExpression<ImplementationDelegation, SignatureSlotPrintDTO> config)
	{
		base.ConfigureToDTO(config);
		config
		   .ForMember(x => x.Owner,
		              x =>
		              {
			              x.MapFrom((d, _) => d.Signer);
		              })
		   .ForMember(x => x.State,
		              x =>
		              {
			              x.MapFrom(GetState);
		              })
		   .ForMember(x => x.IsNotSignByOwner,
		              x =>
		              {
			              x.MapFrom(GetIsNotSignByOwner);
		              })
		   .ForMember(x => x.HasScratch,
		              x =>
		              {
			              x.MapFrom(GetHasScratch);
		              })
					   .ForMember(x => x.Purpose, x => x.Ignore());
	}

	/// <summary>
	/// True only when a signature exists and carries a scratch list.
	/// </summary>
	private bool GetHasScratch(ImplementationDelegation slot, SignatureSlotPrintDTO a)
	{
		return slot.Signature != null && slot.Signature.ScratchList != null;
	}

	private bool GetIsNotSignByOwner(ImplementationDelegation delegation, SignatureSlotPrintDTO a)
	{
		Signature signature = delegation.Signature;
		Appointment signer = delegation.Signer;
		// With no signature nothing has been signed, so the flag stays false.
		if (signature == null)
		{
			return false;
		}

		// A secretary profile compares its Employee against the signer's employee, and any other
		// profile compares its RealEmployee. A mismatch sets IsNotSignByOwner.
		return (signature.SignerProfile.Type.In(Core.Model.Profiles.ProfileType.Secretary)
			? signature.SignerProfile.Employee
			: signature.SignerProfile.RealEmployee) !=
		       signer.Employee;
	}

	private string GetState(ImplementationDelegation delegation, SignatureSlotPrintDTO a)
	{
		// An unsigned delegation gets an empty template. A signed one gets the performed template,
		// which the text engine processes with the signer's employee.
		string template = delegation.Signature == null ? "" : "исполнил[ending]";

		return TextEngine.ProcessPrintTemplate(template, delegation.Signer.Employee);
	}
}

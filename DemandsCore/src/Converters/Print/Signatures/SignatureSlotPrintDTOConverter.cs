using AutoMapper;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Printing.DinkToDPF.DTO;
using Demands.Services.LanguageUtils;

namespace Demands.Core.Converters.Print.Signatures;

/// <summary>
/// Prints a signature slot: its owner, the state phrase of the slot kind (a template declined for
/// the owner), whether someone other than the owner signed and whether the signature carries a
/// scratch list.
/// </summary>
public abstract class SignatureSlotPrintDTOConverter<TSlot> : AutomapperPrintDTOConverter<TSlot, SignatureSlotPrintDTO>
    where TSlot : SignatureSlot
{
    private static IActivityTextEngine TextEngine => Service<IActivityTextEngine>.GetInstance();

    protected override void ConfigureToDTO(IMappingExpression<TSlot, SignatureSlotPrintDTO> config)
    {
        base.ConfigureToDTO(config);
        config
            .ForMember(x => x.State, x => x.MapFrom((s, _) => TextEngine.ProcessPrintTemplate(GetStateTemplate(s), s.Owner.Employee)))
            .ForMember(x => x.IsNotSignByOwner, x => x.MapFrom((s, _) => GetIsNotSignByOwner(s)))
            .ForMember(x => x.HasScratch, x => x.MapFrom((s, _) => s.Signature != null && s.Signature.ScratchList != null));
    }

    /// <summary>The state phrase template of the slot; empty when the state prints nothing.</summary>
    protected abstract string GetStateTemplate(TSlot slot);

    /// <summary>
    /// Unsigned slots compare nothing. A secretary signs in the name of the profile's employee;
    /// every other profile is compared by the real employee behind it.
    /// </summary>
    private static bool GetIsNotSignByOwner(TSlot slot)
    {
        var signature = slot.Signature;
        if (signature == null)
            return false;

        var signer = signature.SignerProfile.Type == ProfileType.Secretary
            ? signature.SignerProfile.Employee
            : signature.SignerProfile.RealEmployee;
        return signer != slot.Owner.Employee;
    }
}

using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Printing.DinkToDPF.DTO;
using Demands.Services;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Templates.Extensions;

/// <summary>
/// What the signature templates show of a printed signature slot.
/// </summary>
public static class SignatureSlotPrintExtensions
{
    /// <summary>
    /// The facsimile of whoever signed the slot: an assistant signs with the facsimile of the
    /// employee he acts for, anyone else with his own. Null while the slot is not signed.
    /// </summary>
    public static Facsimile GetSlotFacsimile(this SignatureSlotPrintDTO self)
    {
        var profile = self.Signature?.SignerProfile;
        if (profile == null)
        {
            return null;
        }

        var signer = profile.Type == ProfileType.Assistant ? profile.Employee : profile.RealEmployee;
        return signer?.Facsimile;
    }

    /// <summary>The slot is signed and the signer has a facsimile to draw.</summary>
    public static bool ShouldRenderFacsimile(this SignatureSlotPrintDTO self) =>
        self.GetSlotFacsimile()?.Value is { Length: > 0 };

    /// <summary>Someone other than the owner signed, so the real signer is named under the owner.</summary>
    public static bool ShowSigner(this SignatureSlotPrintDTO self) =>
        self.IsNotSignByOwner && self.Signature?.SignerProfile?.RealEmployee != null;

    /// <summary>
    /// Number of the document that let the signer act for the owner: the power of attorney signed
    /// under, or else, for a substitute, the order of the substitution in force when he signed.
    /// Null when there is none.
    /// </summary>
    public static string GetGroundsDocumentNumber(this SignaturePrintDTO self, ISubstitutionService substitutionService)
    {
        if (self == null)
        {
            return null;
        }

        if (!string.IsNullOrWhiteSpace(self.Procuration?.Number))
        {
            return self.Procuration.Number;
        }

        var profile = self.SignerProfile;
        if (profile == null || profile.Type != ProfileType.Substitute || profile.Appointment == null)
        {
            return null;
        }

        return substitutionService.GetFor(profile.Appointment, DateOnly.FromDateTime(self.Time))
            .Where(x => x.Substitute?.Id == profile.RealEmployee?.Id)
            .Select(x => x.OrderNumber)
            .FirstOrDefault(x => !string.IsNullOrWhiteSpace(x));
    }

    /// <summary>
    /// "И.И. Иванов" with the last name declined to the case (the nominative when none is given).
    /// </summary>
    public static string ToInitialsWithLastName(this Employee self, DeclensionCase? declensionCase)
    {
        if (self == null)
        {
            return string.Empty;
        }

        if (declensionCase is null or DeclensionCase.Nominative || string.IsNullOrWhiteSpace(self.LastName))
        {
            return self.GetInitialsWithLastName();
        }

        var lastName = Service<IDeclensionEngine>.GetInstance().GetLastName(declensionCase.Value, self.Gender, self.LastName.Trim());
        var initials = Initial(self.FirstName) + Initial(self.MiddleName);
        return initials.Length == 0 ? lastName : $"{initials} {lastName}";
    }

    private static string Initial(string part) => string.IsNullOrWhiteSpace(part) ? string.Empty : part.Trim()[0] + ".";
}

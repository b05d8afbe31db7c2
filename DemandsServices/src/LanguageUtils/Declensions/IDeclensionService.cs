using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Services.LanguageUtils.Declensions;

/// <summary>Declines names and phrases by case, taking the corrections the administrators stored first.</summary>
public interface IDeclensionService
{
    /// <summary>The phrase (a post, an org unit name) in the case.</summary>
    string Phrase(string phrase, DeclensionCase declensionCase);

    /// <summary>The text of the type in the case.</summary>
    string Text(TextType textType, string text, DeclensionCase declensionCase);

    /// <summary>"Иванова И.И." for the genitive: the last name declined, the initials kept.</summary>
    string LastNameWithInitials(Employee employee, DeclensionCase declensionCase);

    /// <summary>The stored corrections of the text type.</summary>
    List<DeclensionCorrectionDataDTO> GetAllCacheRecords(TextType textType);
}

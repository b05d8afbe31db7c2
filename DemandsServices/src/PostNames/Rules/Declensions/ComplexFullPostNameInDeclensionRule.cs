/*
 * Formats two fixed compound post names, each made of two posts joined by a comma, as one rule in
 * the full-post-name chain. When the trimmed post name starts with one of the two known prefixes,
 * each of the two posts is declined on its own, and the rest of the name is appended undeclined.
 * Otherwise the rule produces nothing and the context result is left alone.
 */
using System.Diagnostics.CodeAnalysis;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils.Declensions;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames.Rules.Declensions;

public class ComplexFullPostNameInDeclensionRule : FullPostNameInDeclensionRuleBase
{
    public ComplexFullPostNameInDeclensionRule(IDeclensionService declensionService) : base(declensionService)
    {
    }

    /// <summary>
    /// Declares a dependency on the department rule in the chain.
    /// </summary>
    public override bool IsDependentOn(IChainStep step) => step is DepartmentFullPostNameInDeclensionRule;

    protected override bool TryGetFullPostName([NotNullWhen(true)] out string? fullPostName, Appointment appointment, string postName, string orgUnitName, DeclensionCase? declensionCase = null)
    {
        fullPostName = null;

        if (postName.StartsWith("ведущий инженер-конструктор, ведущий инженер", DefaultComparison))
        {
            // With no case or the normative case, the post name is kept as it is. Any other case
            // declines the two posts separately and joins them with ", ".
            if (declensionCase is not null && declensionCase != DeclensionCase.Normative)
            {
                // The null-forgiving operator assumes Phrase returns a value. Trailing spaces are
                // trimmed before the parts are joined.
                string converted1 = Declension.Phrase("ведущий инженер-конструктор", declensionCase.Value)!.TrimEnd(' ');
                string converted2 = Declension.Phrase("ведущий инженер", declensionCase.Value)!.TrimEnd(' ');

                // Removing the prefix leaves the tail: for a prefix P and the post name "P (x)",
                // the tail is " (x)", which is appended as is. Replace removes every occurrence,
                // ignoring case.
                string convertedEnding = postName.Replace("ведущий инженер-конструктор, ведущий инженер", "", DefaultComparison);
                fullPostName = converted1 + ", " + converted2 + convertedEnding;
            }
            else
            {
                fullPostName = postName;
            }
        }
        else if (postName.StartsWith("начальник конструкторского бюро,ведущий инженер", DefaultComparison))
        {
            if (declensionCase is not null && declensionCase != DeclensionCase.Normative)
            {
                string converted1 = Declension.Phrase("начальник конструкторского бюро", declensionCase.Value)!.TrimEnd(' ');
                string converted2 = Declension.Phrase("ведущий инженер", declensionCase.Value)!.TrimEnd(' ');

                string convertedEnding = postName.Replace("начальник конструкторского бюро,ведущий инженер", "", DefaultComparison);
                fullPostName = converted1 + ", " + converted2 + convertedEnding;
            }
            else
            {
                fullPostName = postName;
            }
        }

        // True only when one of the two prefixes matched.
        return fullPostName is not null;
    }
}

/*
 * Joins a post name that ends in a unit-type word in the genitive with an org unit name that
 * starts with the same word, drops the repeated word from the unit name, and declines the result.
 * Two literal word pairs are checked; when neither matches, the rule produces nothing.
 */
using System.Diagnostics.CodeAnalysis;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils.Declensions;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames.Rules.Declensions;

public class DepartmentFullPostNameInDeclensionRule : FullPostNameInDeclensionRuleBase
{
    private readonly PostNameRuleHelper ruleHelper;

    public DepartmentFullPostNameInDeclensionRule(IDeclensionService declensionService, PostNameRuleHelper postNameRuleHelper) : base(declensionService)
    {
        ruleHelper = postNameRuleHelper;
    }

    public override bool IsDependentOn(IChainStep step) => step is BossFullPostNameInDeclensionRule;

    protected override bool TryGetFullPostName([NotNullWhen(true)] out string? fullPostName, Appointment appointment, string postName, string orgUnitName, DeclensionCase? declensionCase = null)
    {
        fullPostName = null;

        // Example: the post "X цеха" with the unit "цех 12" gives "X цеха 12". Replace removes
        // every occurrence of the word and ignores case. The unit name here includes the
        // organization.
        if (postName.EndsWith("цеха", DefaultComparison) && orgUnitName.StartsWith("цех", DefaultComparison))
            fullPostName = appointment.PostName + orgUnitName.Replace("цех", "", DefaultComparison);
        else if (postName.EndsWith("департамента", DefaultComparison) && orgUnitName.StartsWith("департамент", DefaultComparison))
            fullPostName = appointment.PostName + orgUnitName.Replace("департамент", "", DefaultComparison);

        // ApplyDeclension passes null through, so a non-match still returns false.
        fullPostName = ruleHelper.ApplyDeclension(fullPostName, declensionCase);
        return fullPostName is not null;
    }
}

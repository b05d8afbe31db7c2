/*
 * When the settings ask for an organization but not a full post name, replaces the result with the
 * post name plus the organization; the helper still leaves the organization out when
 * ShouldShowOrganization says no.
 */
using Demands.Services.LanguageUtils.Declensions;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames.Rules.Declensions;

public class PostNameWithOrganizationRule : IPostNameFormatRule
{
    private readonly PostNameRuleHelper ruleHelper;

    public PostNameWithOrganizationRule(PostNameRuleHelper postNameRuleHelper)
    {
        ruleHelper = postNameRuleHelper;
    }

    /// <summary>
    /// Declares a dependency on the org-unit-number rule.
    /// </summary>
    public bool IsDependentOn(IChainStep step) => step is PostNameWithOrgUnitNumberRule;

    public void Execute(PostNameFormatContext context)
    {
        if (context.Settings.IsFullPostName
            || !context.Settings.HasOrganization)
            return;

        context.Result = ruleHelper.GetPostNameWithOrganization(context.Appointment);
    }
}

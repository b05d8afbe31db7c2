/*
 * Fallback formatter in the declension chain that writes a result whenever it runs. It joins the
 * post name with the org unit name according to what kind of boss the appointment is, then
 * declines the phrase into the requested case. An org unit name that starts with a non-letter, and
 * a boss post without a boss word, get their own layouts and return early.
 */
using Demands.Core;
using Demands.Core.Model.Extensions;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils.Declensions;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames.Rules.Declensions;

public class DefaultFullPostNameInDeclensionRule : IPostNameFormatRule
{
    private readonly PostNameRuleHelper ruleHelper;

    public DefaultFullPostNameInDeclensionRule(PostNameRuleHelper postNameRuleHelper)
    {
        ruleHelper = postNameRuleHelper;
    }

    /// <summary>
    /// Declares a dependency on the complex rule.
    /// </summary>
    public bool IsDependentOn(IChainStep step) => step is ComplexFullPostNameInDeclensionRule;

    public void Execute(PostNameFormatContext context)
    {
        var appointment = context.Appointment;
        var declensionCase = context.Settings.DeclensionCase;

        // With no post name, the org unit's display name alone is declined and used.
        if (appointment.PostName.IsNullOrWhiteSpace())
        {
            context.Result = ruleHelper.ApplyDeclension(appointment.OrgUnit.DisplayName, declensionCase);
            return;
        }

        string result;
        // First() throws on an empty display name. With a non-letter start, such as a digit, only
        // the post name is declined, and the org unit with its organization stays in the normative
        // case.
        if (!char.IsLetter(appointment.OrgUnit.DisplayName.First()))
        {
            string normalizedPostName = ruleHelper.ApplyDeclension(appointment.PostName, declensionCase)!;
            context.Result = normalizedPostName + ", " + appointment.OrgUnit.ToString(DeclensionCase.Normative, includeOrganization: true);
            return;
        }
        else if (appointment.IsMiddleOrHiBoss())
        {
            result = appointment.PostName;
        }
        else if (appointment.IsHiLevelBoss() || appointment.IsBoss())
        {
            // A boss post that neither starts with a boss word nor contains the stem "началь"
            // becomes "post - начальник unit" with the unit in the genitive, and each half is
            // declined separately. High-level bosses name their own unit; other bosses name the
            // operation unit.
            if (!PostNameRuleHelper.StartsWithBossWord(appointment.PostName) && !appointment.PostName.Contains("началь", StringComparison.OrdinalIgnoreCase))
            {
                string orgUnitPhrase = appointment.IsHiLevelBoss() ? appointment.OrgUnit.ToString(DeclensionCase.Genitive, includeOrganization: true) : appointment.OperationOrgUnit!.ToString(DeclensionCase.Genitive, includeOrganization: true);
                string postName = ruleHelper.ApplyDeclension(appointment.PostName, declensionCase)!;
                string bossOrgUnitPhrase = ruleHelper.ApplyDeclension("начальник " + orgUnitPhrase, declensionCase)!;

                context.Result = $"{postName} - {bossOrgUnitPhrase}";
                return;
            }
            else
            {
                result = appointment.PostName + ' ' + appointment.OrgUnit.ToString(DeclensionCase.Genitive, includeOrganization: true);
            }
        }
        else
        {
            // The post name is followed by the unit in the genitive, and the whole phrase is
            // declined below.
            result = appointment.PostName + ' ' + appointment.OrgUnit.ToString(DeclensionCase.Genitive, includeOrganization: true);
        }

        context.Result = ruleHelper.ApplyDeclension(result, declensionCase);
    }
}

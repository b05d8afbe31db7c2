/*
 * For the short org unit formats, rewrites the post name so that the unit is named by its type
 * word in the genitive plus the unit's number, with "№ " before the number when requested. Posts
 * whose unit has no recognizable type word, one fixed post name, and units numbered 500–599 or
 * 800–899 keep the plain post name, declined when a case is set.
 */
using Demands.Core;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils.Declensions;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames.Rules;

public class PostNameWithOrgUnitNumberRule : IPostNameFormatRule
{
    private readonly PostNameRuleHelper ruleHelper;
    private readonly IDeclensionService declensionService;

    public PostNameWithOrgUnitNumberRule(PostNameRuleHelper ruleHelper, IDeclensionService declensionService)
    {
        this.ruleHelper = ruleHelper;
        this.declensionService = declensionService;
    }

    public bool IsDependentOn(IChainStep step) => step is RootPostNameRule;

    public void Execute(PostNameFormatContext context)
    {
        // Any other format leaves the result untouched.
        if (context.Settings.OrgUnitNameFormat is not (OrgUnitNameFormat.Short or OrgUnitNameFormat.ShortWithNumber))
            return;

        var appointment = context.Appointment;
        var declensionCase = context.Settings.DeclensionCase;

        string? orgUnitType = PostNameRuleHelper.GetOrgUnitType(appointment);

        if (string.IsNullOrEmpty(orgUnitType) || appointment.PostName == "Генеральный директор" || IsCeoDeputy(appointment) || IsPostNameFromSpecialOrgUnit(appointment))
        {
            // This calls Phrase directly, so the normative case is also sent to the service here.
            context.Result = declensionCase is not null
                ? declensionService.Phrase(appointment.PostName, declensionCase.Value)
                : appointment.PostName;
            return;
        }

        string? orgUnitTypeExpanded = declensionService.Phrase(orgUnitType, DeclensionCase.Genitive)!;
        // The text before the first occurrence of the genitive type word is kept, so "X отдела Y"
        // with the genitive "отдела" gives "X". When the post name starts with the word,
        // RemoveEmptyEntries makes element 0 the text that follows it.
        string postNameWithoutOrgUnitType = appointment.PostName.Split(orgUnitTypeExpanded, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
        string number = context.Settings.OrgUnitNameFormat == OrgUnitNameFormat.ShortWithNumber ? "№ " : string.Empty;
        // Example: the genitive "отдела" with number 12 gives "отдела № 12" for ShortWithNumber
        // and "отдела 12" for Short.
        string orgUnitTypeShort = orgUnitTypeExpanded.Trim() + " " + number + appointment.OrgUnit.Number;

        // A high-level boss whose post has no boss word becomes "post - начальник type number",
        // and each half is declined separately.
        if (appointment.IsHiLevelBoss() && !PostNameRuleHelper.StartsWithBossWord(postNameWithoutOrgUnitType) && !appointment.PostName.Contains("началь", StringComparison.OrdinalIgnoreCase))
        {
            string orgUnitTypeShortWithBoss = "начальник " + orgUnitTypeShort;
            orgUnitTypeShortWithBoss = ruleHelper.ApplyDeclension(orgUnitTypeShortWithBoss, declensionCase);
            postNameWithoutOrgUnitType = ruleHelper.ApplyDeclension(postNameWithoutOrgUnitType, declensionCase);
            context.Result = $"{postNameWithoutOrgUnitType} - {orgUnitTypeShortWithBoss}";
            return;
        }

        context.Result = ruleHelper.ApplyDeclension($"{postNameWithoutOrgUnitType} {orgUnitTypeShort}", declensionCase);
    }

    /// <summary>
    /// The unit number must parse as an integer; numbers that do not parse never qualify.
    /// </summary>
    private static bool IsPostNameFromSpecialOrgUnit(Appointment appointment)
        => int.TryParse(appointment.OrgUnit.Number, out int orgUnitNumber) && orgUnitNumber is >= 500 and < 600;

    private static bool IsCeoDeputy(Appointment appointment)
        => int.TryParse(appointment.OrgUnit.Number, out int orgUnitNumber) && orgUnitNumber is >= 800 and < 900;
}

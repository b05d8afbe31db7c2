/*
 * Builds a full, declined title for a boss appointment by joining the post name with the name of
 * its org unit. TryGetFullPostName tries its cases in order: top manager, department (отдел)
 * titles through TryJoinDepartmentBossPostNameAndOrgUnit, then управление, бюро and служба titles.
 * The first match wins. Titles are matched on the postName argument, but the output text is built
 * from appointment.PostName, and declension goes through the shared PostNameRuleHelper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils.Declensions;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames.Rules.Declensions;

/// <summary>
/// Handles top managers and heads or deputies of departments, directorates, bureaus and services.
/// </summary>
public class BossFullPostNameInDeclensionRule : FullPostNameInDeclensionRuleBase
{
    /// <summary>
    /// This addition stays out of a merged title.
    /// </summary>
    private static readonly HashSet<string> ExcludedAdditions = [
        "(в промышленности)",
    ];
    private readonly PostNameRuleHelper ruleHelper;

    public BossFullPostNameInDeclensionRule(IDeclensionService declensionService, PostNameRuleHelper postNameRuleHelper) : base(declensionService)
    {
        ruleHelper = postNameRuleHelper;
    }

    /// <summary>
    /// Reports a dependency on FullPostNameWithOrganizationRule steps and on no other step.
    /// </summary>
    public override bool IsDependentOn(IChainStep step) => step is FullPostNameWithOrganizationRule;

    /// <summary>
    /// For example, if both post names are "начальник бюро" and the unit name is "бюро технического
    /// контроля", every "бюро" is removed from the unit name, and the result is "начальник бюро
    /// технического контроля".
    /// </summary>
    protected override bool TryGetFullPostName([NotNullWhen(true)] out string? fullPostName, Appointment appointment, string postName, string orgUnitName, DeclensionCase? declensionCase = null)
    {
        fullPostName = null;

        // A top manager's post is used as is, then declined at the end.
        if (appointment.IsTopManager())
            fullPostName = appointment.PostName;
        else if (TryJoinDepartmentBossPostNameAndOrgUnit(out fullPostName, appointment, postName, appointment.OrgUnit, orgUnitName, declensionCase))
            return true;
        else if ((postName.StartsWith("начальник управления ", DefaultComparison) || postName.StartsWith("заместитель начальника управления ", DefaultComparison)) && orgUnitName.StartsWith("управление", DefaultComparison))
            fullPostName = ruleHelper.MergePostNameAndOrgUnitName(appointment.PostName, orgUnitName, ExcludedAdditions, DefaultComparison);
        else if ((postName.Equals("начальник бюро", DefaultComparison) || postName.Equals("начальник конструкторского бюро", DefaultComparison)) && orgUnitName.StartsWith("бюро", DefaultComparison))
            fullPostName = appointment.PostName + orgUnitName.Replace("бюро", "", DefaultComparison);
        else if (postName.Equals("начальник службы", DefaultComparison) && orgUnitName.StartsWith("служба", DefaultComparison))
            fullPostName = appointment.PostName + appointment.OrgUnit.DisplayName.Replace("служба", "", DefaultComparison);

        // A department match has already returned, declined inside the helper, so this line sees
        // every other case; the rule succeeds only if the result is non-null.
        fullPostName = ruleHelper.ApplyDeclension(fullPostName, declensionCase);
        return fullPostName is not null;
    }

    private bool TryJoinDepartmentBossPostNameAndOrgUnit([NotNullWhen(true)] out string? fullPostName, Appointment appointment, string postName, OrgUnit orgUnit, string defaultOrgUnitName,
        DeclensionCase? declensionCase = null)
    {
        fullPostName = null;

        // The first branch covers the four department titles when the unit name begins with
        // "отдел". The second covers only the two plain titles when "отдел" appears later in the
        // name, because a leading one is caught first.
        if ((postName.Equals("начальник отдела", DefaultComparison) || postName.Equals("начальник конструкторского отдела", DefaultComparison) ||
            postName.Equals("заместитель начальника отдела", DefaultComparison) || postName.Equals("заместитель начальника конструкторского отдела", DefaultComparison)) &&
            defaultOrgUnitName.StartsWith("отдел", DefaultComparison))
        {
            // Every "отдел" is removed from the unit name, so "начальник отдела" plus "отдел
            // снабжения" gives "начальник отдела снабжения".
            fullPostName = appointment.PostName + defaultOrgUnitName.Replace("отдел", "", DefaultComparison);
        }
        else if ((postName.Equals("начальник отдела", DefaultComparison) || postName.Equals("заместитель начальника отдела", DefaultComparison)) && defaultOrgUnitName.Contains("отдел", DefaultComparison))
        {
            // Drops "отдела" from the title and appends the unit's own genitive form instead of
            // the name passed in.
            fullPostName = appointment.PostName.Replace("отдела", "", DefaultComparison) + orgUnit.ToString(DeclensionCase.Genitive);
        }
        else if (postName.StartsWith("заместитель начальника отдела", DefaultComparison) && IsPostNameIncludesOrgUnitFullName(postName, appointment.OrgUnit))
        {
            // Used when the deputy title already ends with the unit's full name; that full name is
            // then added again in parentheses.
            fullPostName = appointment.PostName + " (" + orgUnit.ToString(fullName: true) + ")";
        }

        // The caller declines again whatever this returns, so a non-null result passes through
        // ApplyDeclension twice.
        fullPostName = ruleHelper.ApplyDeclension(fullPostName, declensionCase);
        return fullPostName is not null;
    }

    private static bool IsPostNameIncludesOrgUnitFullName(string postName, OrgUnit orgUnit)
    {
        if (!orgUnit.HasFullName())
            return false;

        string orgUnitFullName = orgUnit.Description!.ToLowerInvariant();
        // Checks whether the post name ends with the lowercased description after every "отдел" is
        // removed from it, using the default culture-sensitive EndsWith.
        return postName.EndsWith(orgUnitFullName.Replace("отдел", ""));
    }
}

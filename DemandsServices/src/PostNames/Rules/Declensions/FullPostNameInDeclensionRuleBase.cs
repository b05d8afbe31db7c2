/*
 * Gives full-post-name rules a common shape. Execute trims the post name, builds the org unit name
 * with its organization, and hands both, with the requested case, to the subclass's
 * TryGetFullPostName. Only a successful attempt writes context.Result, so a rule that does not
 * match leaves whatever value the context already holds.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils.Declensions;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames.Rules.Declensions;

public abstract class FullPostNameInDeclensionRuleBase : IPostNameFormatRule
{
    /// <summary>
    /// Subclasses match their literal fragments ordinally, ignoring case.
    /// </summary>
    protected const StringComparison DefaultComparison = StringComparison.OrdinalIgnoreCase;
    private readonly IDeclensionService declensionService;

    protected FullPostNameInDeclensionRuleBase(IDeclensionService declensionService)
    {
        this.declensionService = declensionService;
    }

    protected IDeclensionService Declension => declensionService;

    public abstract bool IsDependentOn(IChainStep step);

    public void Execute(PostNameFormatContext context)
    {
        var appointment = context.Appointment;
        var declensionCase = context.Settings.DeclensionCase;

        string postName = appointment.PostName.Trim();
        // The unit name passed down includes the organization, so the subclass prefix checks see
        // that full form.
        string orgUnitName = appointment.OrgUnit.ToString(includeOrganization: true).Trim();

        if (TryGetFullPostName(out string? fullPostName, appointment, postName, orgUnitName, declensionCase))
            context.Result = fullPostName;
    }

    /// <summary>
    /// Implementations set fullPostName to a non-null value exactly when they return true.
    /// </summary>
    protected abstract bool TryGetFullPostName([NotNullWhen(true)] out string? fullPostName, Appointment appointment, string postName, string orgUnitName,
        DeclensionCase? declensionCase = null);
}

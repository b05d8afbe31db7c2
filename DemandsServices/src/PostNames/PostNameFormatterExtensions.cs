/*
 * Produces one appointment's post name by running the format rules against a single shared context
 * built from the appointment and settings. Once a rule sets a result, the remaining rules are not
 * executed, so the first rule to produce a name wins. Returns a non-null name or throws.
 */
using System;
using Demands.Core.Model.Organization;
using Microsoft.Extensions.Logging;
using Solo.Toolbox.Chains;

namespace Demands.Services.PostNames;

public static class PostNameFormatterExtensions
{
    public static string FormatRequired(this IChainRunner<IPostNameFormatRule> formatter, Appointment appointment,
        PostNameFormatterSettings settings, ILogger logger = null)
    {
        var context = new PostNameFormatContext(appointment, settings);
        IPostNameFormatRule selectedRule = null;

        formatter.RunAllSteps(rule =>
        {
            // Skipping the rule once a result exists keeps a later rule from overwriting the name
            // an earlier rule chose.
            if (context.HasResult)
                return false;

            rule.Execute(context);

            if (context.HasResult)
                selectedRule = rule;

            return true;
        });
        // Throws when no rule set a result, so callers of this method never receive null.
        return context.Result ?? throw new InvalidOperationException("PostName must not be null after formatting.");
    }
}

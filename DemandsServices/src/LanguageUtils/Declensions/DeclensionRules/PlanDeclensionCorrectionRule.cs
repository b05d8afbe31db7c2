/*
 * Correction rule for "план" (plan). Only the accusative form is listed, and it equals the base
 * form, so the other cases have no entry.
 */
using System.Collections.Generic;
using Demands.Core;

namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules
{
    public class PlanDeclensionCorrectionRule : DeclensionCorrectionRule
    {
        protected override IReadOnlyDictionary<DeclensionCase, string> CorrectionByDeclensionCase =>
            new Dictionary<DeclensionCase, string>
            {
                {DeclensionCase.Accusative, "план"}
            };

        protected override string CorrectionText => "план";
    }
}

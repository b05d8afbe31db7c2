/*
 * Correction rule for "табель" (report). Only the accusative form is listed, and it equals the
 * base form, so the other cases have no entry.
 */
using System.Collections.Generic;
using Demands.Core;

namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules
{
    public class ReportDeclensionCorrectionRule : DeclensionCorrectionRule
    {
        protected override IReadOnlyDictionary<DeclensionCase, string> CorrectionByDeclensionCase =>
            new Dictionary<DeclensionCase, string>
            {
                {DeclensionCase.Accusative, "табель"}
            };

        protected override string CorrectionText => "табель";
    }
}

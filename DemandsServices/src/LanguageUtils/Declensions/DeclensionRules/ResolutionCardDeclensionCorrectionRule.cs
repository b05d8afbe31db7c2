/*
 * Correction rule for the phrase "карта разрешения отклонений". Only an accusative form is listed,
 * and the other cases have no entry.
 */
using System.Collections.Generic;
using Demands.Core;

namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules
{
    public class ResolutionCardDeclensionCorrectionRule : DeclensionCorrectionRule
    {
        protected override IReadOnlyDictionary<DeclensionCase, string> CorrectionByDeclensionCase =>
            new Dictionary<DeclensionCase, string>
            {
                {DeclensionCase.Accusative, "карту разрешения отклонения"}
            };

        protected override string CorrectionText => "карта разрешения отклонений";
    }
}

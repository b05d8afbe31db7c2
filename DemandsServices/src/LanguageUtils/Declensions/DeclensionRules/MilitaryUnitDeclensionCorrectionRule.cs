/*
 * Correction rule for the phrase "войсковая часть" (military unit). CorrectionText holds the base
 * form, and the dictionary holds its forms for five grammatical cases.
 */
using System.Collections.Generic;
using Demands.Core;

namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules
{
    public class MilitaryUnitDeclensionCorrectionRule : DeclensionCorrectionRule
    {
        /// <summary>
        /// Expression-bodied, so a new dictionary is built on every access. Genitive, dative and
        /// prepositional share one form.
        /// </summary>
        protected override IReadOnlyDictionary<DeclensionCase, string> CorrectionByDeclensionCase =>
            new Dictionary<DeclensionCase, string>
            {
                {DeclensionCase.Genitive, "войсковой части"},
                {DeclensionCase.Dative, "войсковой части"},
                {DeclensionCase.Accusative, "войсковую часть"},
                {DeclensionCase.Instrumental, "войсковой частью"},
                {DeclensionCase.Prepositional, "войсковой части"}
            };

        protected override string CorrectionText => "войсковая часть";
    }
}

/*
 * Correction rule for "министерство" (ministry). CorrectionText holds the base form, and the
 * dictionary holds the inflected forms for five cases.
 */
using System.Collections.Generic;
using Demands.Core;

namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules
{
    public class MinistryDeclensionCorrectionRule : DeclensionCorrectionRule
    {
        /// <summary>
        /// A new dictionary is built on every access. The accusative form is the same as the base
        /// form.
        /// </summary>
        protected override IReadOnlyDictionary<DeclensionCase, string> CorrectionByDeclensionCase =>
            new Dictionary<DeclensionCase, string>
            {
                {DeclensionCase.Genitive, "министерства"},
                {DeclensionCase.Dative, "министерству"},
                {DeclensionCase.Accusative, "министерство"},
                {DeclensionCase.Instrumental, "министерством"},
                {DeclensionCase.Prepositional, "министерстве"}
            };

        protected override string CorrectionText => "министерство";
    }
}

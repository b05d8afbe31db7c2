/*
 * Correction rule for the number sign "№", which has the same form in all five listed cases.
 */
using System.Collections.Generic;
using Demands.Core;

namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules
{
    public class NumberSymbolDeclensionCorrectionRule : DeclensionCorrectionRule
    {
        protected override string CorrectionText =>
            "№";

        /// <summary>
        /// Unlike the expression-bodied rules, this dictionary is created once per instance by the
        /// property initializer.
        /// </summary>
        protected override IReadOnlyDictionary<DeclensionCase, string> CorrectionByDeclensionCase { get; } =
            new Dictionary<DeclensionCase, string>
            {
                {DeclensionCase.Genitive, "№"},
                {DeclensionCase.Dative, "№"},
                {DeclensionCase.Accusative, "№"},
                {DeclensionCase.Instrumental, "№"},
                {DeclensionCase.Prepositional, "№"}
            };
    }
}

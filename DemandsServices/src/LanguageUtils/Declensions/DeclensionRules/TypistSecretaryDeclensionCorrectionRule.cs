/*
 * Correction rule for the capitalized title "Машинистка", with forms for five cases.
 */
using System.Collections.Generic;
using Demands.Core;

namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules
{
    public class TypistSecretaryDeclensionCorrectionRule : DeclensionCorrectionRule
    {
        /// <summary>
        /// A new dictionary is built on every access. Dative and prepositional share one form, and
        /// all forms are lower case.
        /// </summary>
        protected override IReadOnlyDictionary<DeclensionCase, string> CorrectionByDeclensionCase =>
            new Dictionary<DeclensionCase, string>
            {
                {DeclensionCase.Genitive, "машинистки"},
                {DeclensionCase.Dative, "машинистке"},
                {DeclensionCase.Accusative, "машинистку"},
                {DeclensionCase.Instrumental, "машинисткой"},
                {DeclensionCase.Prepositional, "машинистке"}
            };

        protected override string CorrectionText => "Машинистка";
    }
}

/*
 * Correction rule for the job title "Секретарь-машинистка", with forms for five cases.
 */
using System.Collections.Generic;
using Demands.Core;

namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules
{
    public class TypistDeclensionCorrectionRule : DeclensionCorrectionRule
    {
        /// <summary>
        /// A new dictionary is built on every access. The case forms are lower case while
        /// CorrectionText starts with a capital letter.
        /// </summary>
        protected override IReadOnlyDictionary<DeclensionCase, string> CorrectionByDeclensionCase =>
            new Dictionary<DeclensionCase, string>
            {
                {DeclensionCase.Genitive, "cекретаря-машинистки"},
                {DeclensionCase.Dative, "cекретарю-машинистке"},
                {DeclensionCase.Accusative, "секретаря-машинистку"},
                {DeclensionCase.Instrumental, "cекретарем-машинисткой"},
                {DeclensionCase.Prepositional, "cекретаре-машинистке"}
            };

        protected override string CorrectionText => "Секретарь-машинистка";
    }
}

/*
 * Correction rule for a lower-case base phrase naming a special fire-rescue unit with "№1".
 */
using System.Collections.Generic;
using Demands.Core;

namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules
{
    public class SpecialFireRescuePartDeclensionCorrectionRule : DeclensionCorrectionRule
    {
        /// <summary>
        /// A new dictionary is built on every access. The forms for all five cases begin with a
        /// capital letter, unlike CorrectionText, and each keeps the "№1" suffix.
        /// </summary>
        protected override IReadOnlyDictionary<DeclensionCase, string> CorrectionByDeclensionCase =>
            new Dictionary<DeclensionCase, string>
            {
                {DeclensionCase.Genitive, "Специальной пожарно-спасательной части №1"},
                {DeclensionCase.Dative, "Специальной пожарно-спасательной части №1"},
                {DeclensionCase.Accusative, "Специальную пожарно-спасательную часть №1"},
                {DeclensionCase.Instrumental, "Специальной пожарно-спасательной частью №1"},
                {DeclensionCase.Prepositional, "Специальной пожарно-спасательной части №1"}
            };

        protected override string CorrectionText => "специальная пожарно-спасательная часть №1";
    }
}

/*
 * Correction rule for "молодёжная организация" (youth organization), with forms for five cases.
 */
using System.Collections.Generic;
using Demands.Core;

namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules
{
    public class YouthOrganizationDeclensionCorrectionRule : DeclensionCorrectionRule
    {
        protected override string CorrectionText =>
            "молодёжная организация";

        /// <summary>
        /// This dictionary is created once per instance by the property initializer. Genitive,
        /// dative and prepositional share one form.
        /// </summary>
        protected override IReadOnlyDictionary<DeclensionCase, string> CorrectionByDeclensionCase { get; } =
            new Dictionary<DeclensionCase, string>
            {
                {DeclensionCase.Genitive, "молодёжной организации"},
                {DeclensionCase.Dative, "молодёжной организации"},
                {DeclensionCase.Accusative, "молодёжную организацию"},
                {DeclensionCase.Instrumental, "молодёжной организацией"},
                {DeclensionCase.Prepositional, "молодёжной организации"}
            };
    }
}

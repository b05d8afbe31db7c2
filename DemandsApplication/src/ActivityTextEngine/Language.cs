using Demands.Core;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Application.ActivityTextEngine
{
    /// <summary>
    /// The language services the activity texts are written with.
    /// </summary>
    internal static class Language
    {
        public static IDeclensionService Declension => Service<IDeclensionService>.GetInstance();

        /// <summary>
        /// The phrase in the case; with capitalize, its first letter in upper case (a phrase that
        /// opens the text), otherwise as the declension gives it.
        /// </summary>
        public static string Phrase(this IDeclensionService self, string phrase, DeclensionCase declensionCase, bool capitalize)
        {
            var result = self.Phrase(phrase, declensionCase);
            return capitalize ? result.Capitalize() : result;
        }
    }
}

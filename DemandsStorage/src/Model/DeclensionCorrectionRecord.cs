/*
 * Holds a manual correction of a text's forms in six grammatical cases, selected by TextType, with
 * each case in its own string column.
 */
using Demands.Core.Model;

namespace Demands.Storage.Model
{
    public class DeclensionCorrectionRecord : Record
    {
        public TextType TextType { get; set; }
        public string Nominative { get; set; }
        public string Genitive { get; set; }
        public string Dative { get; set; }
        public string Accusative { get; set; }
        public string Instrumental { get; set; }
        public string Prepositional { get; set; }
    }
}

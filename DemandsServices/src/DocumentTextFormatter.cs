/*
 * Finds document numbers in text, loads document info for them and wraps each known number in a
 * link that pairs the current document with the referenced one. Number matching is done by
 * DocumentNumber.FindAllMatches, while the private unwrapping method uses its own regex to turn
 * such anchors back into plain numbers.
 */
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Solo.Toolbox.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Demands.Core.Data.API;
using Demands.Services.Utils;

namespace Demands.Services
{
    public partial class DocumentTextFormatter : IDocumentTextFormatter
    {
        /// <summary>
        /// Group 1 captures an anchor's text when it reads as two digits, a month-like part, a dot
        /// and one to six digits; for example, an anchor holding 2403.15 yields 2403.15.
        /// </summary>
        private static readonly Regex _docLinkTagRegex = new Regex(@"<\s*a[^>]*>(\d\d((0[1-9]?)|(1[0-2]?))\.\d{1,6})<\s*/\s*a>", RegexOptions.Compiled);

        /// <summary>
        /// Найти номера документов в тексте, получить информацию для них. 
        /// </summary>
        /// <param name="sources">Текст, где ищутся номера.</param>
        /// <returns>Шапки для найденных номеров документов, без повторений.</returns>
        public async Task<List<DocumentInfo>> GetLinkedDocuments(IEnumerable<string> sources)
        {
            List<Match> matches = new List<Match>();

            foreach (var source in sources)
            {
                if (!string.IsNullOrWhiteSpace(source))
                {
                    matches.AddRange(DocumentNumber.FindAllMatches(source));
                }
            }

            // No storage call is made when no text holds a number.
            if (matches.IsEmpty())
            {
                return new List<DocumentInfo>();
            }

            // Distinct makes each number be looked up once even if it repeats across sources.
            return await DocumentStorage.GetInfosByNumbers(matches.Select(x => x.Value).Distinct());
        }

        /// <summary>
        /// В тексте найти номера документов и обернуть в тег <a>.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="references">Шапки документов.</param>
        public string FormatLinkedDocuments(string text, IEnumerable<DocumentInfo> references, Guid documentId)
        {
            if (text.IsNullOrEmpty())
            {
                return string.Empty;
            }

            // Numbers must be unique among references, or ToDictionary throws.
            Dictionary<string, DocumentInfo> referencesByNumber = references.ToDictionary(x => x.Number.ToString());
            var matches = DocumentNumber.FindAllMatches(text);
            StringBuilder builder = new StringBuilder(text);
            // Match indexes refer to the original text, so offset adds the growth from earlier
            // replacements. Example: a 7-character match at 10 replaced by 80 characters makes
            // offset 73, so a later match at 30 is edited at 103.
            int offset = 0;
            string id1 = documentId.ToString("N");

            foreach (var match in matches)
            {
                // Numbers with no loaded reference are left as plain text.
                if (referencesByNumber.GetOrDefault(match.Value) is {} reference)
                {
                    var id2 = reference.Id.ToString("N");
                    var result = $"<a class='link link_underline' href='#all/{id1}/secondDoc/{id2}'>{reference.Number}</a>";
                    builder.Remove(match.Index + offset, match.Length).Insert(match.Index + offset, result);
                    offset += result.Length - match.Length;
                }
            }

            return builder.ToString();
        }

        private string RemoveFormatLinkedDocuments(string text)
        {
            var matches = _docLinkTagRegex.Matches(text);
            StringBuilder builder = new StringBuilder(text);
            int offset = 0;

            foreach (Match match in matches)
            {
                builder.Remove(match.Index + offset, match.Length).Insert(match.Index + offset, match.Groups[1]);
                // Here offset shrinks, because each whole anchor is replaced by its shorter
                // captured number.
                offset += match.Groups[1].Length - match.Length;
            }

            return builder.ToString();
        }
    }
}

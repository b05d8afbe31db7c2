using System.Text;
using System.Text.RegularExpressions;

namespace Demands.Infrastructure.Language.HtmlDiff;

/// <summary>
/// Compares two HTML texts word by word and builds the new text with the changes marked:
/// removed words in &lt;del class="diffdel"&gt;, added words in &lt;ins class="diffins"&gt;, a
/// replaced run as both with class "diffmod". Tags are compared as whole words and never wrapped.
/// Text matched by a block expression is compared as one word (so a date or a grouped number
/// changes as a whole).
/// </summary>
public class HtmlDiff
{
    private static readonly Regex WordRegex = new(@"<[^>]*>|\s+|[\p{L}\p{N}_]+|[^\s\p{L}\p{N}_<]", RegexOptions.Compiled);

    private readonly string _oldText;
    private readonly string _newText;
    private readonly List<Regex> _blockExpressions = new();

    public HtmlDiff(string oldText, string newText)
    {
        _oldText = oldText ?? string.Empty;
        _newText = newText ?? string.Empty;
    }

    /// <summary>Text matching the expression is treated as a single word.</summary>
    public void AddBlockExpression(Regex expression)
    {
        ArgumentNullException.ThrowIfNull(expression);
        _blockExpressions.Add(expression);
    }

    public string Build()
    {
        if (_oldText == _newText)
        {
            return _newText;
        }

        var oldWords = Split(_oldText);
        var newWords = Split(_newText);
        var result = new StringBuilder();
        var oldPosition = 0;
        var newPosition = 0;

        foreach (var (oldStart, newStart, length) in MatchingBlocks(oldWords, newWords, 0, oldWords.Count, 0, newWords.Count)
                     .Append((oldWords.Count, newWords.Count, 0)))
        {
            var deleted = oldWords.GetRange(oldPosition, oldStart - oldPosition);
            var inserted = newWords.GetRange(newPosition, newStart - newPosition);
            var cssClass = deleted.Count > 0 && inserted.Count > 0 ? "diffmod" : null;
            Mark(result, "del", cssClass ?? "diffdel", deleted);
            Mark(result, "ins", cssClass ?? "diffins", inserted);
            foreach (var word in newWords.GetRange(newStart, length))
            {
                result.Append(word);
            }

            oldPosition = oldStart + length;
            newPosition = newStart + length;
        }

        return result.ToString();
    }

    /// <summary>Words of the text: tags, whitespace runs, letter/digit runs, single other characters, blocks.</summary>
    private List<string> Split(string text)
    {
        var blocks = _blockExpressions
            .SelectMany(x => x.Matches(text))
            .Where(x => x.Length > 0)
            .OrderBy(x => x.Index)
            .ToList();

        var words = new List<string>();
        var position = 0;
        foreach (var block in blocks)
        {
            if (block.Index < position)
            {
                continue;
            }

            words.AddRange(WordRegex.Matches(text[position..block.Index]).Select(x => x.Value));
            words.Add(block.Value);
            position = block.Index + block.Length;
        }

        words.AddRange(WordRegex.Matches(text[position..]).Select(x => x.Value));
        return words;
    }

    /// <summary>
    /// Runs of equal words in order (old start, new start, length): the longest common run of the
    /// ranges, then the same on each side of it.
    /// </summary>
    private static IEnumerable<(int OldStart, int NewStart, int Length)> MatchingBlocks(
        List<string> oldWords, List<string> newWords, int oldFrom, int oldTo, int newFrom, int newTo)
    {
        var match = LongestMatch(oldWords, newWords, oldFrom, oldTo, newFrom, newTo);
        if (match.Length == 0)
        {
            yield break;
        }

        foreach (var before in MatchingBlocks(oldWords, newWords, oldFrom, match.OldStart, newFrom, match.NewStart))
        {
            yield return before;
        }

        yield return match;

        foreach (var after in MatchingBlocks(oldWords, newWords, match.OldStart + match.Length, oldTo, match.NewStart + match.Length, newTo))
        {
            yield return after;
        }
    }

    private static (int OldStart, int NewStart, int Length) LongestMatch(
        List<string> oldWords, List<string> newWords, int oldFrom, int oldTo, int newFrom, int newTo)
    {
        var positions = new Dictionary<string, List<int>>(StringComparer.Ordinal);
        for (var i = newFrom; i < newTo; i++)
        {
            if (!positions.TryGetValue(newWords[i], out var list))
            {
                positions[newWords[i]] = list = new List<int>();
            }

            list.Add(i);
        }

        var best = (OldStart: oldFrom, NewStart: newFrom, Length: 0);
        var lengths = new Dictionary<int, int>();
        for (var i = oldFrom; i < oldTo; i++)
        {
            var next = new Dictionary<int, int>();
            if (positions.TryGetValue(oldWords[i], out var matches))
            {
                foreach (var j in matches)
                {
                    var length = lengths.GetValueOrDefault(j - 1) + 1;
                    next[j] = length;
                    if (length > best.Length)
                    {
                        best = (i - length + 1, j - length + 1, length);
                    }
                }
            }

            lengths = next;
        }

        return best;
    }

    /// <summary>Wraps the text of the words in the tag; tags among them are written unwrapped.</summary>
    private static void Mark(StringBuilder result, string tag, string cssClass, List<string> words)
    {
        var index = 0;
        while (index < words.Count)
        {
            var textRun = words.Skip(index).TakeWhile(x => !IsTag(x)).ToList();
            if (textRun.Count > 0)
            {
                if (textRun.Any(x => !string.IsNullOrWhiteSpace(x)))
                {
                    result.Append('<').Append(tag).Append(" class=\"").Append(cssClass).Append("\">")
                        .Append(string.Concat(textRun))
                        .Append("</").Append(tag).Append('>');
                }
                else if (tag == "ins")
                {
                    result.Append(string.Concat(textRun));
                }

                index += textRun.Count;
                continue;
            }

            // Removed tags are dropped; added tags are kept so the new markup stays whole.
            if (tag == "ins")
            {
                result.Append(words[index]);
            }

            index++;
        }
    }

    private static bool IsTag(string word) => word.StartsWith('<') && word.EndsWith('>');
}

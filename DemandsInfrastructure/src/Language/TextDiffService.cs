using System.Text.RegularExpressions;
using Demands.Infrastructure.Language.HtmlDiff;
using Demands.Services.LanguageUtils;

namespace Demands.Infrastructure.Language;

public class TextDiffService : ITextDiffService
{
    public string Diff(string oldText, string newText)
    {
	    // Null inputs are diffed as empty text.
	    var diff = new HtmlDiff.HtmlDiff(oldText ?? string.Empty, newText ?? string.Empty);
	    // Keeps a day, month abbreviation and four-digit year together as one unit in the diff.
	    diff.AddBlockExpression(new Regex(@"[\d]{1,2}[\s]*(Jan|Feb)[\s]*[\d]{4}", RegexOptions.IgnoreCase));
	    //Экранируем числа на 4 символа если только чило состоит из нескольких слов, что бы не сокращать даты
	    diff.AddBlockExpression(new Regex(@"\b(\d{1,3}\s)+(\d{3}\s)?\d{3}((\.|,)\d{1,4})?\b"));
	    return diff.Build();
    }
}

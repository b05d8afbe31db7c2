/*
 * Implements romanization as a pass-through that returns the input unchanged, null included.
 */
using Demands.Services.LanguageUtils;

namespace Demands.Infrastructure.Language;

public class DummyRomanizer : IRomanizer
{
    public string Romanize(string text)
    {
        return text;
    }
}

/*
 * Romanizes runs of three or more Latin letters or punctuation, but only the runs a
 * machine-learning classifier labels false. Each regex match is classified through the prediction
 * engine pool. A rejected span is replaced in a StringBuilder copy with the result of the Romanize
 * string extension.
 */
using System.Text;
using System.Text.RegularExpressions;
using Demands.Services.LanguageUtils;
using Microsoft.Extensions.ML;

namespace Demands.Infrastructure.Language;

public class Romanizer : IRomanizer
{
    public Romanizer(PredictionEnginePool<SentimentData, SentimentPrediction> predictionEnginePool)
    {
        _predictionEnginePool = predictionEnginePool;
    }

    public string Romanize(string text)
    {
        // Null, empty or whitespace input is returned as is without calling the model.
        if (text.IsNullOrWhiteSpace())
            return text;

        var matches = _wordRegex.Matches(text);
        var sb = new StringBuilder(string.Copy(text));
        for (int i = 0; i < matches.Count; i++)
        {
            var match = matches[i];
            var sentiment = _predictionEnginePool.Predict(new SentimentData { Value = match.Value });
            if (!sentiment.Prediction)
            {
                // Match indices refer to the original text, so later spans land correctly only
                // while each replacement keeps the length of the span it replaces.
                sb.Remove(match.Index, match.Length);
                sb.Insert(match.Index, match.Value.Romanize());
            }
        }

        return sb.ToString();
    }

    private readonly PredictionEnginePool<SentimentData, SentimentPrediction> _predictionEnginePool;

    private readonly Regex _wordRegex =
        new Regex(@"[a-zA-Z\[\]{};':"",\.<>/\?-]{3,}", RegexOptions.Compiled);
}

/*
 * Defines the ML.NET input and output rows: a boolean label and text loaded from columns 0 and 1,
 * and the predicted label with its score.
 */
using Microsoft.ML.Data;

namespace Demands.Infrastructure.Language;

public class SentimentData
{
    [LoadColumn(0)]
    [ColumnName("sentiment")]
    public bool Sentiment { get; set; }

    [LoadColumn(1)]
    [ColumnName("value")]
    public string Value { get; set; }
}

public class SentimentPrediction
{
    [ColumnName("PredictedLabel")]
    public bool Prediction { get; set; }

    public float Score { get; set; }
}

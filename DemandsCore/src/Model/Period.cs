namespace Demands.Core.Model;

/// <summary>
/// A range of dates where either end may be missing. Both ends are inclusive days.
/// </summary>
public class Period
{
    public DateTime? StartDate { get; set; }
    public DateTime? FinishDate { get; set; }

    /// <summary>
    /// The text shown for the period, e.g. "с 01.03.2024 по 05.03.2024", "с 01.03.2024",
    /// "по 05.03.2024", or one date when both ends are the same day.
    /// </summary>
    public override string ToString()
    {
        const string format = "dd.MM.yyyy";
        if (StartDate.HasValue && FinishDate.HasValue)
        {
            return StartDate.Value.Date == FinishDate.Value.Date
                ? StartDate.Value.ToString(format)
                : $"с {StartDate.Value.ToString(format)} по {FinishDate.Value.ToString(format)}";
        }

        if (StartDate.HasValue)
        {
            return $"с {StartDate.Value.ToString(format)}";
        }

        return FinishDate.HasValue ? $"по {FinishDate.Value.ToString(format)}" : string.Empty;
    }
}

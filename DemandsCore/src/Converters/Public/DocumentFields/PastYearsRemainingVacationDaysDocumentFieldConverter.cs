namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>Remaining vacation days by past year (year to days).</summary>
public class PastYearsRemainingVacationDaysDocumentFieldConverter : ValueDocumentFieldConverter<Dictionary<int, int>>
{
    public PastYearsRemainingVacationDaysDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}

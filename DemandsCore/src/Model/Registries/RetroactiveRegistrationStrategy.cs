namespace Demands.Core.Model.Registries;

/// <summary>
/// How a registry numbers documents registered with a past date: by numbers reserved at the end
/// of each day (<see cref="ReservationCount"/> of them), or by a fraction number after the last
/// number of that day (written after <see cref="FractionNumberSeparator"/>).
/// </summary>
public class RetroactiveRegistrationStrategy
{
    public RetroactiveRegistrationStrategyType? Type { get; set; }

    public string FractionNumberSeparator { get; set; }

    public int? ReservationCount { get; set; }
}

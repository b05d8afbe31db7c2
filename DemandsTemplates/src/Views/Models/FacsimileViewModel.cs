using Demands.Core.Model.Organization;

namespace Demands.Templates.Views.Models;

/// <summary>
/// Model of the facsimile partial view: the facsimile image and where it sits horizontally.
/// </summary>
public class FacsimileViewModel
{
    public Facsimile Facsimile { get; }

    public HorizontalPosition HorizontalPosition { get; }

    public FacsimileViewModel(Facsimile facsimile, HorizontalPosition horizontalPosition = HorizontalPosition.Center)
    {
        Facsimile = facsimile ?? throw new ArgumentNullException(nameof(facsimile));
        HorizontalPosition = horizontalPosition;
    }
}

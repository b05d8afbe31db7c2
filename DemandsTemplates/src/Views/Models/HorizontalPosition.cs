namespace Demands.Templates.Views.Models;

/// <summary>Where a facsimile sits across the width of its place on the form.</summary>
public enum HorizontalPosition
{
    Center,
    Left,
    Right,
}

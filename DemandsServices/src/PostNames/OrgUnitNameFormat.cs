namespace Demands.Services.PostNames;

/// <summary>How the org unit appears in a post name.</summary>
public enum OrgUnitNameFormat
{
    /// <summary>As the post name says it.</summary>
    Full = 0,

    /// <summary>The org unit type and its number: "отдела 12".</summary>
    Short = 1,

    /// <summary>The org unit type and its number with the sign: "отдела № 12".</summary>
    ShortWithNumber = 2,

    /// <summary>The org unit by its number.</summary>
    Number = ShortWithNumber
}

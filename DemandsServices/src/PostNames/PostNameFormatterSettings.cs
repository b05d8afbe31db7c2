using Demands.Core;

namespace Demands.Services.PostNames;

/// <summary>How a post name is wanted.</summary>
public class PostNameFormatterSettings
{
    /// <summary>The full post name rather than the short one.</summary>
    public bool IsFullPostName { get; set; }

    /// <summary>Whether the organisation is added.</summary>
    public bool HasOrganization { get; set; }

    /// <summary>The case of the post name; nominative when not set.</summary>
    public DeclensionCase? DeclensionCase { get; set; }

    public OrgUnitNameFormat OrgUnitNameFormat { get; set; }
}

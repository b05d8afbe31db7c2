using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of watermarks on downloaded documents.
/// </summary>
public class WatermarkConfiguration : ICustomConfiguration
{
    /// <summary>Text put on every document; no common text when empty.</summary>
    public string TextForAllDocuments { get; set; }
}

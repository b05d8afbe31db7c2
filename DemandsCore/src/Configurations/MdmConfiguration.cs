using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of the master-data (MDM) service.
/// </summary>
public class MdmConfiguration : ICustomConfiguration
{
    /// <summary>Address of the master-data service; when empty, the contractor service address is used.</summary>
    public string ApiHost { get; set; }
}

using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of the contractor directory.
/// </summary>
public class ContractorConfiguration : ICustomConfiguration
{
    /// <summary>Address of the contractor (master-data) service.</summary>
    public string ApiHost { get; set; }

    /// <summary>When true, contractors are read from <see cref="FakeContractorsJSONFilePath"/> instead of the service.</summary>
    public bool UseFakes { get; set; }

    public string FakeContractorsJSONFilePath { get; set; }
}

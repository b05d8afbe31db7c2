using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of the storage of attachment files.
/// </summary>
public class FileStorageConfiguration : ICustomConfiguration
{
    /// <summary>"OnlineStorage" or "Folder".</summary>
    public string Provider { get; set; }

    /// <summary>Application name under which files are kept in the online storage.</summary>
    public string ApplicationName { get; set; }

    /// <summary>Address of the online storage.</summary>
    public string ApiHost { get; set; }

    /// <summary>Folder of the files for the "Folder" provider.</summary>
    public string FolderPath { get; set; }
}

/*
 * Registers an IFileDataService according to FileStorageConfiguration.Provider: the online storage
 * client plus its file data service, or a folder-based service. The provider name is matched
 * exactly and case-sensitively, so any other value, null included, leaves IFileDataService
 * unregistered by this module.
 */
using Demands.Application;
using Demands.Core.Configurations;
using Demands.Core.Data.Interfaces;
using Demands.Infrastructure.Public.Extensions;
using Demands.Storage.NorvivoOnline;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Modules
{
    public class FileStorageModule : Common.IModule
    {
        private readonly FileStorageConfiguration _config;

        public FileStorageModule(IConfiguration config)
        {
            _config = config.GetCustomConfig<FileStorageConfiguration>();
        }

        public void RegisterServices(IServiceCollection services)
        {
            if (_config.Provider == "OnlineStorage")
            {
                OnlineStorage.ServiceCollectionExtensionMethods.AddOnlineStorage(
                    services,
                    _config.ApplicationName,
                    _config.ApiHost,
                    null);
                services.AddSingleton<IFileDataService, OnlineStorageFileDataService>();
            }
            else if (_config.Provider == "Folder")
            {
                // The folder service is also resolvable by its own type, besides the interface
                // registration below.
                services.AddSingleton<FolderFileDataService>();
                services.AddSingleton<IFileDataService, FolderFileDataService>();
            }
        }
    }
}

/*
 * Registers the contractor catalog either against MDM or against a local JSON file, with one
 * extension method for each.
 */
using Demands.Contractors.MdmClient;
using Demands.Core.Converters;
using Demands.Infrastructure.Mdm;
using Demands.Services;
using Microsoft.Extensions.DependencyInjection;
using Cyriren.Mdm;
using Solo.Mdm.Shared.Models;
using Solo.Mdm.Shared.Services;

namespace Demands.Contractors.MdmClient;

public static class ServiceCollectionExtensionMethods {
    public static IServiceCollection AddMdmContractors(this IServiceCollection services) {
        services.AddMdmEntityTypeResolver<CompanyMdmEntityTypeResolver>();
        // Registered as a singleton because the service holds the cache and the registry event
        // subscription for its whole lifetime.
        services.AddSingleton<ICatalogService<Demands.Core.Model.Contractors.Contractor>, ContractorsDataService>();
        services.AddSingleton<ICatalogMdmConverter<Company, Core.Model.Contractors.Contractor>, CompanyWithContractorConverter>();
        return services;
    }

    public static IServiceCollection AddFileContractors(this IServiceCollection services) {
        // Microsoft DI resolves the last registration, so if both methods are called, the one
        // called later wins.
        services.AddSingleton<ICatalogService<Core.Model.Contractors.Contractor>, FileContractorsDataService>();
        // Registers mapping between Contractor and its file DTO.
        services.RegisterDataAutomapping<Core.Model.Contractors.Contractor, FakeContractorDataDTO>();
        return services;
    }
}

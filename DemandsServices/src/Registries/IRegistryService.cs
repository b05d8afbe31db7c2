namespace Demands.Services.Registries;

/// <summary>Registries of documents and the registration numbers they give.</summary>
public interface IRegistryService
{
}

using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;

namespace Demands.Services.Registries;

/// <summary>Registries of documents and the registration numbers they give.</summary>
public interface IRegistryService
{
    Registry Get(Guid id);

    /// <summary>The rendered parts of a number the components would give, for the editor.</summary>
    List<string> GetNumberExample(List<RegistryNumberComponent> components);

    /// <summary>Takes the next registration number of the registry for the document.</summary>
    Task<string> ReserveNumber(Document document, Registry registry, DateTime registrationDate);

    /// <summary>The last number given today; null when none yet.</summary>
    int? GetCounter(Registry registry);

    /// <summary>Throws a validation error when the components cannot make a number.</summary>
    void ValidateComponents(IReadOnlyList<RegistryNumberComponent> components);

    void SetCounter(Registry registry, int newCounter);

    Task CreateOrUpdate(Registry registry);
}

using System.Linq;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Data;
using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Services.Exceptions;
using Demands.Services.Registries.ComponentTypes;
using Microsoft.Extensions.Logging;
using Solo.Toolbox.Extensions;

namespace Demands.Services.Registries;

/// <summary>
/// Builds registry document numbers from an ordered list of components. Each component is rendered
/// by the component type registered under its TypeName. Rendered pieces are concatenated after
/// unusable separators are dropped. ValidateComponents enforces the layout rules a registry's
/// components must follow. Counter reads and writes go to the document number data service, keyed
/// by the registry Id as a string plus a date. CreateOrUpdate persists a registry before refreshing
/// the shared cache.
/// </summary>
public class RegistryService(
    RegistryNumberComponentTypeProvider provider,
    RegistryCache registryCache,
    IDocumentNumberDataService documentNumberData,
    ILogger<RegistryService> logger)
    : BaseService, IRegistryService
{
    private readonly RegistryNumberComponentTypeProvider _provider = provider;
    private readonly RegistryCache _registryCache = registryCache;
    private readonly IDocumentNumberDataService _documentNumberData = documentNumberData;
    private readonly ILogger<RegistryService> _logger = logger;

    public Registry Get(Guid id)
    {
        return _registryCache.Get(id);
    }

    public List<string> GetNumberExample(List<RegistryNumberComponent> components)
    {
        var componentValues = new List<string>();

        foreach (var component in components)
        {
            var renderer = _provider.Get(component.TypeName);
            var componentValue = renderer.RenderExample(component);
            componentValues.Add(componentValue);
        }

        // RenderSeparators removes entries from both lists, so separators it drops are also
        // removed from the caller's components list.
        RenderSeparators(components, componentValues);

        return componentValues;
    }

    public Task<string> ReserveNumber(Document document, Registry registry, DateTime registrationDate)
    {
        var componentValues = new List<string>();
        var validComponents = new List<RegistryNumberComponent>();

        // Components that render to null or whitespace are left out of both lists. This keeps
        // validComponents and componentValues index-aligned for RenderSeparators.
        foreach (var component in registry.NumberComponents.ToList())
        {
            var renderer = _provider.Get(component.TypeName);
            var componentValue = renderer.Render(document, registry, component, registrationDate.Date);
            if (!componentValue.IsNullOrWhiteSpace())
            {
                componentValues.Add(componentValue);
                validComponents.Add(component);
            }
        }

        // Example: [Counter, Separator, Year] with Year rendering empty leaves ["15", "-"]. The
        // separator at index 1 is last (>= Count - 1), so it is removed and the number becomes
        // "15".
        RenderSeparators(validComponents, componentValues);

        // Pieces are joined with no extra delimiter; separators supply their own text.
        return string.Concat(componentValues).AsTask();
    }

    public int? GetCounter(Registry registry)
    {
        // The result may be null, since the data service returns int?.
        return _documentNumberData.GetLastRegistrationNumber(registry.Id.ToString(), DateTime.Today);
    }

    public void ValidateComponents(IReadOnlyList<RegistryNumberComponent> components)
    {
        var renderers = components
            .Select(x => (component: x, renderer: _provider.Get(x.TypeName)))
            .ToList();

        // Per-component checks run first, in list order, so the earliest failing component decides
        // the exception. Uniqueness and counter checks follow.
        foreach (var (component, renderer) in renderers)
        {
            if (renderer == null)
            {
                throw new ValidationException("Выберите тип компонента");
            }

            if (renderer.Name == SeparatorComponentType.TypeName)
            {
                // IndexOf returns the first equal component, so equal separator components share
                // one index.
                var componentIndex = components.IndexOf(component);

                if (componentIndex <= 0 || componentIndex >= components.Count - 1)
                {
                    throw new ValidationException("Разделитель не может быть первым или последним");
                }

                if (components[componentIndex + 1].TypeName == SeparatorComponentType.TypeName)
                {
                    throw new ValidationException("Разделители не могут идти друг за другом");
                }
            }

            renderer.Validate(component);
        }

        // Grouping by renderer works because the provider returns one instance per type name. Any
        // unique type used more than once fails, and the message names the first such type.
        var uniqueComponents = renderers
            .Where(x => x.renderer.IsUnique)
            .GroupBy(x => x.renderer)
            .Where(x => x.Count() > 1)
            .ToList();

        if (uniqueComponents.Any())
        {
            throw new ValidationException($"{uniqueComponents.First().Key.DisplayName} не может повторяться в номере");
        }

        // At least one counter component is required in every valid layout.
        if (components.All(x => x.TypeName != CounterComponentType.TypeName))
        {
            throw new ValidationException("Порядковый номер - обязательный компонент в реестре");
        }
    }

    public void SetCounter(Registry registry, int newCounter)
    {
        // A false result from the data service becomes a ValidationException with no message.
        if (!_documentNumberData.TrySetNumberByContext(registry.Id.ToString(), SystemTime.Today, newCounter))
        {
            throw new ValidationException();
        }
    }

    public async Task CreateOrUpdate(Registry registry)
    {
        _logger.LogInformation("CreatedOrUpdated registry with name {registryName}", registry.Name);

        // The nested change list is opened, filled with the registry's DTO, and saved in that
        // order. The cache is updated only after the save completes, so a failed save leaves the
        // cache unchanged.
        ChangeStorage.NewNestedList();

        ChangeStorage.Update(registry.ToDataDTO());
        await ChangeStorage.SaveNestedListChanges();

        _registryCache.AddOrUpdate(registry);
    }

    private static void RenderSeparators(
        List<RegistryNumberComponent> components,
        List<string> componentValues)
    {
        // Taking a snapshot lets the loop remove items from components. IndexOf is recomputed each
        // pass, so indexes stay correct after earlier removals.
        var separatorComponents = components
            .Where(x => x.TypeName == SeparatorComponentType.TypeName)
            .ToList();

        foreach (var separatorComponent in separatorComponents)
        {
            var separatorIndex = components.IndexOf(separatorComponent);

            // A separator is dropped when it is first or last, touches another separator, or sits
            // next to an empty value. Example: [A, S1, S2, B] drops S1 because its next item is a
            // separator. That leaves [A, S2, B], where S2 at index 1 is kept.
            if (separatorIndex <= 0
                || separatorIndex >= componentValues.Count - 1
                || components[separatorIndex - 1].TypeName == SeparatorComponentType.TypeName
                || components[separatorIndex + 1].TypeName == SeparatorComponentType.TypeName
                || componentValues[separatorIndex - 1].IsNullOrWhiteSpace()
                || componentValues[separatorIndex + 1].IsNullOrWhiteSpace())
            {
                components.RemoveAt(separatorIndex);
                componentValues.RemoveAt(separatorIndex);
            }
        }
    }
}

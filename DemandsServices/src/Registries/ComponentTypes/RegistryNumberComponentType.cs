/*
 * Gives the component types their shared defaults: no description, no value condition, not unique
 * and no validation. Each subclass supplies its own name, display name and rendering.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;

namespace Demands.Services.Registries.ComponentTypes;

/// <summary>Base of the component types: names and the checks most types share.</summary>
public abstract class RegistryNumberComponentType : IRegistryNumberComponentType
{
    public abstract string Name { get; }

    public abstract string DisplayName { get; }

    public virtual string Description => null;

    public virtual string ConditionDescription => null;

    public virtual bool IsUnique => false;

    public abstract string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate);

    /// <summary>
    /// Renders with no document, no registry and today's date, so any type that reads a document or
    /// registry must override this.
    /// </summary>
    public virtual string RenderExample(RegistryNumberComponent component) =>
        Render(null, null, component, DateTime.Today);

    public virtual void Validate(RegistryNumberComponent component)
    {
    }

    public override string ToString() => Name;
}

using Demands.Core.Converters.Commands;
using Demands.Core.Model.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Core.Converters.Modules;

/// <summary>
/// Registers a whole family of converters: every concrete class of this assembly that derives from
/// the family's open generic base and is declared in the base's namespace or below it. Generic
/// definitions (shared bases such as <c>DocumentCommandViewDTOConverter&lt;,&gt;</c>) are left out;
/// a pair served by one of them is registered by name.
/// </summary>
internal static class ConverterFamilyRegistration
{
    /// <summary>
    /// One instance of each converter of the family, registered like the mobile and tablet ones.
    /// </summary>
    public static void RegisterConverters(this IServiceCollection self, Type familyBase)
    {
        foreach (var type in FindFamily(familyBase))
            self.RegisterConverter((IDTOConverter)Activator.CreateInstance(type, nonPublic: true));
    }

    /// <summary>
    /// One converter instance serves both the mapping configuration and the conversion, so they
    /// stay in step.
    /// </summary>
    public static void RegisterConverter(this IServiceCollection self, IDTOConverter converter)
    {
        self.AddSingleton((IAutomapperConfiguration)converter);
        self.AddSingleton(converter);
    }

    /// <summary>
    /// The history form (<see cref="DTOConverterMark.Default"/>) of every concrete document command:
    /// one <see cref="DocumentCommandDTOConverter"/> per command type; a command draft keeps the same
    /// values (<see cref="DTOConverterMark.DataDTOConvert"/>) unless the command has a data form of
    /// its own, registered before.
    /// </summary>
    public static void RegisterDocumentCommandConverters(this IServiceCollection self)
    {
        var ownDataForms = self.Select(x => x.ImplementationInstance).OfType<IDTOConverter>()
            .Where(x => x.Mark == DTOConverterMark.DataDTOConvert).Select(x => x.Type).ToHashSet();
        foreach (var type in typeof(DocumentCommand).Assembly.GetTypes()
                     .Where(x => x.IsClass && !x.IsAbstract && typeof(DocumentCommand).IsAssignableFrom(x)))
        {
            self.AddSingleton<IDTOConverter>(new DocumentCommandDTOConverter(type));
            if (!ownDataForms.Contains(type))
                self.AddSingleton<IDTOConverter>(new DocumentCommandDTOConverter(type, DTOConverterMark.DataDTOConvert));
        }
    }

    /// <summary>
    /// Record configurations only add maps; the container makes them, giving them their serializer.
    /// </summary>
    public static void RegisterConfigurations(this IServiceCollection self, Type familyBase)
    {
        foreach (var type in FindFamily(familyBase))
            self.AddSingleton(typeof(IAutomapperConfiguration), type);
    }

    private static IEnumerable<Type> FindFamily(Type familyBase) =>
        familyBase.Assembly.GetTypes()
            .Where(x => x.IsClass && !x.IsAbstract && !x.ContainsGenericParameters)
            .Where(x => x.Namespace == familyBase.Namespace || (x.Namespace?.StartsWith(familyBase.Namespace + ".") ?? false))
            .Where(x => DerivesFrom(x, familyBase));

    private static bool DerivesFrom(Type type, Type openGenericBase)
    {
        for (var t = type.BaseType; t != null; t = t.BaseType)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == openGenericBase)
                return true;
        }
        return false;
    }
}

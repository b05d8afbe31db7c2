using Demands.Core;
using Demands.Core.Model.Documents;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Application;

// PROBE ONLY (to be removed): stands in for the missing Default-mark (history) command converters.
public static class ProbeDefaults
{
    private class Conv(Type t) : IDTOConverter
    {
        public DTOConverterMark Mark => DTOConverterMark.Default;
        public Type Type => t;
        public Type DTOType => typeof(Dictionary<string, object>);
        public object ConvertToDTO(object entity) => new Dictionary<string, object>();
        public object ConvertFromDTO(object dataDTO, Document document) => Activator.CreateInstance(t);
    }

    public static void Install(IServiceProvider sp)
    {
        var conv = sp.GetRequiredService<DTOConverter>();
        var list = (List<IDTOConverter>)typeof(DTOConverter).GetField("_converters", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(conv)!;
        if (list.Any(x => x.Mark == DTOConverterMark.Default)) return;
        foreach (var t in typeof(Demands.Core.Model.Commands.DocumentCommand).Assembly.GetTypes().Where(x => typeof(Demands.Core.Model.Commands.DocumentCommand).IsAssignableFrom(x) && !x.IsAbstract))
            list.Add(new Conv(t));
    }
}

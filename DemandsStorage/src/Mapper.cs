/*
 * Holds one shared AutoMapper mapper for the whole process; SetMapper must run before any Map
 * call, because both overloads use the stored mapper.
 */
using System;
using AutoMapper;

namespace Demands.Storage;

public static class Mapper
{
    private static IMapper _mapper;

    public static MapperConfiguration Config { get; private set; }

    public static void SetMapper(MapperConfiguration config)
    {
        Config = config;
        // Calling SetMapper again replaces both Config and the mapper, so later Map calls use the
        // new configuration.
        _mapper = config.CreateMapper();
    }

    public static T Map<T>(object source)
    {
        return _mapper.Map<T>(source);
    }

    public static T Map<T>(object source, Action<IMappingOperationOptions<object, T>> getOptions)
    {
        return _mapper.Map(source, getOptions);
    }
}

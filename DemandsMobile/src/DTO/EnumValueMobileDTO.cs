/*
 * Turns enum members into name and value pairs for the mobile client. For each enum type, a nested
 * generic static class builds one dictionary from every defined member to a DTO holding its
 * display name and its ToString text. All public helpers read from that cache, so repeated calls
 * return the same DTO instances.
 */
using System;
using Demands.Mobile.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Mobile.DTO;

public class EnumValueMobileDTO : MobileDTO
{
    public string Name { get; init; }
    public string Value { get; init; }

    public EnumValueMobileDTO[] PossibleValues { get; set; }

    /// <summary>
    /// A generic class's static fields exist once per closed type, so each enum type gets its own
    /// dictionary. Name is null for a member without a DisplayAttribute.
    /// </summary>
    private static class EnumValueMobileDTOHolder<T>
        where T : Enum
    {
        public static readonly IReadOnlyDictionary<T, EnumValueMobileDTO> All =
            Enum.GetValues(typeof(T))
                .Cast<T>()
                .ToDictionary(
                    x => x,
                    x => new EnumValueMobileDTO
                    {
                        Name = x.GetDisplayName(),
                        Value = x.ToString()
                    });
    }

    public static EnumValueMobileDTO[] GetAll<T>()
        where T : Enum
    {
        return EnumValueMobileDTOHolder<T>.All.Values.ToArray();
    }

    public static EnumValueMobileDTO[] GetAllExcept<T>(params T[] toExcept)
        where T : Enum
    {
        // Returns every member of T that is not in toExcept, taken in the dictionary's key order;
        // an empty toExcept returns all members.
        return EnumValueMobileDTOHolder<T>.All.Keys.Except(toExcept).Select(x => EnumValueMobileDTOHolder<T>.All[x]).ToArray();
    }

    public static EnumValueMobileDTO Get<T>(T value)
        where T : Enum
    {
        // An undefined value, such as an integer cast to T, is not a key, so the indexer throws
        // KeyNotFoundException.
        return EnumValueMobileDTOHolder<T>.All[value];
    }

    public static EnumValueMobileDTO[] Get<T>(IEnumerable<T> values)
        where T : Enum
    {
        return GetFromValues(values);
    }

    public static EnumValueMobileDTO[] Get<T>(params T[] values)
        where T : Enum
    {
        return GetFromValues(values);
    }

    private static EnumValueMobileDTO[] GetFromValues<T>(IEnumerable<T> values)
        where T : Enum
    {
        return values.Select(x => EnumValueMobileDTOHolder<T>.All[x]).ToArray();
    }
}

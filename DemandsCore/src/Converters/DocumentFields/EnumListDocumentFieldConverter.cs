/*
 * Converts a list of enum values of type T to and from a list of EnumValueMobileDTO, each entry
 * carrying its own value and the full set of choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Application;
using Demands.Mobile.DTO;


namespace Demands.Core.Converters.DocumentFields
{
    public class EnumListDocumentFieldConverter<T> : Public.DocumentFields.EnumListDocumentFieldConverter<T>, IDocumentFieldMobileConverter
        where T : Enum
    {
        public EnumListDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            // Built once per call, and every returned entry shares this array by reference.
            var all = Enum.GetValues(typeof(T)).Cast<T>().Select(x => new EnumValueMobileDTO
            {
                Name = x.GetDisplayName(),
                Value = x.ToString(),
            }).ToArray();
            
            // Expects a non-null List<T>, and the entries keep its order.
            return ((List<T>)value).Select(x => new EnumValueMobileDTO
            {
                Name = x.GetDisplayName(),
                Value = x.ToString(),
                PossibleValues = all
            }).ToList();
        }

        public object FromMobileDTO(object value)
        {
            // Each entry's Value string goes through ToEnum<T>, and the result is a List<T> in
            // input order.
            return ((List<EnumValueMobileDTO>)value).Select(x => x.Value.ToEnum<T>()).ToList();
        }
    }
}

/*
 * Converts an enum document field of type T to and from EnumValueMobileDTO. Outgoing, the DTO
 * carries the chosen member plus every member of T as the choices. Incoming, only the Value string
 * is read back into T.
 */
using System;
using System.Linq;
using Demands.Application;
using Demands.Mobile.DTO;


namespace Demands.Core.Converters.DocumentFields
{
    public class EnumDocumentFieldConverter<T> : Public.DocumentFields.EnumDocumentFieldConverter<T>, IDocumentFieldMobileConverter
        where T : Enum
    {
        public EnumDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            if (value == null)
                return null;

            // Each choice carries a display name and the member's ToString text, but no
            // PossibleValues of its own. For an enum with two members A and B, this array holds
            // two entries.
            var all = Enum.GetValues(typeof(T)).Cast<T>().Select(x => new EnumValueMobileDTO
            {
                Name = x.GetDisplayName(),
                Value = x.ToString(),
            }).ToArray();

            return new EnumValueMobileDTO
            {
                Name = ((T)value).GetDisplayName(),
                Value = value.ToString(),
                PossibleValues = all
            };
        }

        public object FromMobileDTO(object value)
        {
            if (value == null)
                return null;

            EnumValueMobileDTO field = (EnumValueMobileDTO)value;

            // A DTO with no Value gives null, the same as a null DTO.
            if (field.Value == null)
                return null;

            T result = field.Value.ToEnum<T>();

            return result;
        }
    }
}

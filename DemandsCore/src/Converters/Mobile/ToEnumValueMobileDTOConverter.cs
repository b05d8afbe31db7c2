/*
 * Turns an enum value into an EnumValueMobileDTO that holds its display name for showing and its
 * ToString name as Value, the string FromEnumValueMobileDTOConverter parses back. A null T? gives
 * a null DTO.
 */
using AutoMapper;
using Demands.Mobile.DTO;
using System;

namespace Demands.Core.Converters.Mobile
{
	public class ToEnumValueMobileDTOConverter<T>: ITypeConverter<T, EnumValueMobileDTO>, ITypeConverter<T?, EnumValueMobileDTO> where T: struct, Enum
	{
		public EnumValueMobileDTO Convert(T source, EnumValueMobileDTO destination, ResolutionContext context)
		{
			return ToMobileDTO(source);
		}

		public EnumValueMobileDTO Convert(T? source, EnumValueMobileDTO destination, ResolutionContext context)
		{
			if (source.HasValue)
			{
				return ToMobileDTO(source.Value);
			}

			return null;
		}

		private static EnumValueMobileDTO ToMobileDTO(T value)
		{
			return new EnumValueMobileDTO
			{
				Name = value.GetDisplayName(),
				Value = value.ToString()
			};
		}
	}
}

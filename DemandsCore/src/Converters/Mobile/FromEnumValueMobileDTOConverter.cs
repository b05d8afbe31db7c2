/*
 * Turns an EnumValueMobileDTO back into T by passing its Value string to ToEnum.
 */
using AutoMapper;
using Demands.Mobile.DTO;
using System;

namespace Demands.Core.Converters.Mobile
{
	public class FromEnumValueMobileDTOConverter<T>: ITypeConverter<EnumValueMobileDTO, T>, ITypeConverter<EnumValueMobileDTO, T?> where T: struct, Enum
	{
		public T Convert(EnumValueMobileDTO source, T destination, ResolutionContext context)
		{
			return FromMobileDTO(source);
		}

		public T? Convert(EnumValueMobileDTO source, T? destination, ResolutionContext context)
		{
			// Only the nullable overload checks for a missing DTO or Value string, and it returns
			// null in that case.
			if (source?.Value == null)
			{
				return null;
			}

			return FromMobileDTO(source);
		}

		private static T FromMobileDTO(EnumValueMobileDTO dto)
		{
			return dto.Value.ToEnum<T>();
		}
	}
}

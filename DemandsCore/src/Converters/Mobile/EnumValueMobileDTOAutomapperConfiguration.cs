/*
 * Registers the enum-to-DTO maps for T and T? in both directions. One converter instance per
 * direction serves both the plain and the nullable map, since each class implements both
 * ITypeConverter variants.
 */
using AutoMapper;
using Demands.Mobile.DTO;
using System;

namespace Demands.Core.Converters.Mobile
{
	public class EnumValueMobileDTOAutomapperConfiguration<T>: IAutomapperConfiguration where T: struct, Enum
	{
		public void Configure(MapperConfigurationExpression config)
		{
			var to = new ToEnumValueMobileDTOConverter<T>();
			config.CreateMap<T, EnumValueMobileDTO>()
				.ConvertUsing(to);
			config.CreateMap<T?, EnumValueMobileDTO>()
				.ConvertUsing(to);

			var from = new FromEnumValueMobileDTOConverter<T>();
			config.CreateMap<EnumValueMobileDTO, T>()
				.ConvertUsing(from);
			config.CreateMap<EnumValueMobileDTO, T?>()
				.ConvertUsing(from);
		}
	}
}

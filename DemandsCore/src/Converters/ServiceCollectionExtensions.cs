/*
 * Provides helpers that add AutoMapper configurations to the container. The tablet, mobile and
 * command helpers take an optional prepared converter or build a default one. They register that
 * single instance twice, as IAutomapperConfiguration and as IDTOConverter, so both services share
 * the same object. The enum and record helpers register a configuration type instead, which the
 * container constructs.
 */
using Demands.Core.Converters.Mobile;
using Demands.Core.Converters.Mobile.Command;
using Demands.Core.Converters.Records;
using Demands.Core.Converters.Tablet;
using Demands.Core.Converters.Tablet.Commands;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Commands;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command;
using Demands.Storage.Model;
using Demands.Tablet.DTO;
using Demands.Tablet.DTO.Command;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System;

namespace Demands.Core.Converters;

public static class ServiceCollectionExtensions
{
	public static void AddEnumMobileAutomapping<T>(this IServiceCollection self) where T : struct, Enum
	{
		self.AddSingleton<IAutomapperConfiguration, EnumValueMobileDTOAutomapperConfiguration<T>>();
	}

	/// <summary>
	/// TryAddEnumerable skips the registration if the same implementation type is already
	/// registered for IAutomapperConfiguration. Calling it twice for one enum therefore adds one
	/// configuration, while AddEnumMobileAutomapping would add two.
	/// </summary>
	public static void TryAddEnumMobileAutomapping<T>(this IServiceCollection self) where T : struct, Enum
	{
		self.TryAddEnumerable(ServiceDescriptor.Singleton<IAutomapperConfiguration, EnumValueMobileDTOAutomapperConfiguration<T>>());
	}

	public static void RegisterTabletAutomapping<TEntity, TTabletDTO>(
		this IServiceCollection self,
		AutomapperTabletDTOConverter<TEntity, TTabletDTO>? DTOconverter = null)
		where TTabletDTO : TabletDTO
	{
		// Passing a subclass instance lets the caller customise the mapping. Whichever instance is
		// used serves both registrations below.
		var converter = DTOconverter ?? new AutomapperTabletDTOConverter<TEntity, TTabletDTO>();
		self.AddSingleton<IAutomapperConfiguration>(converter);
		self.AddSingleton<IDTOConverter>(converter);
	}

	public static void RegisterCommandTabletAutomapping<TEntity, TTabletDTO>(
		this IServiceCollection self,
		DocumentCommandTabletDTOConverter<TEntity, TTabletDTO>? DTOconverter = null)
		where TEntity : DocumentCommand
		where TTabletDTO : DocumentCommandTabletDTO
	{
		var converter = DTOconverter ?? new DocumentCommandTabletDTOConverter<TEntity, TTabletDTO>();
		self.AddSingleton<IAutomapperConfiguration>(converter);
		self.AddSingleton<IDTOConverter>(converter);
	}

	public static void RegisterMobileAutomapping<TEntity, TMobileDTO>(
		this IServiceCollection self,
		AutomapperMobileDTOConverter<TEntity, TMobileDTO>? DTOconverter = null)
		where TMobileDTO : MobileDTO
	{
		var converter = DTOconverter ?? new AutomapperMobileDTOConverter<TEntity, TMobileDTO>();
		self.AddSingleton<IAutomapperConfiguration>(converter);
		self.AddSingleton<IDTOConverter>(converter);
	}

	public static void RegisterCommandMobileAutomapping<TEntity, TMobileDTO>(
		this IServiceCollection self, 
		DocumentCommandMobileDTOConverter<TEntity, TMobileDTO>? DTOconverter = null)
		where TEntity : DocumentCommand
		where TMobileDTO : DocumentCommandMobileDTO
	{
		var converter = DTOconverter ?? new DocumentCommandMobileDTOConverter<TEntity, TMobileDTO>();
		self.AddSingleton<IAutomapperConfiguration>(converter);
		self.AddSingleton<IDTOConverter>(converter);
	}

	/// <summary>
	/// Registers by type only, so each record/DTO pair gets a configuration built by the container.
	/// </summary>
	public static void RegisterRecordAutomapping<TRecord, TDataDTO>(this IServiceCollection self)
		where TRecord : Record, new()
		where TDataDTO : EntityDataDTO
	{
		self.AddSingleton<IAutomapperConfiguration, AutomapperRecordConfiguration<TRecord, TDataDTO>>();
	}

}

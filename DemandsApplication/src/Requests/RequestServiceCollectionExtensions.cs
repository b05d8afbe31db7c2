using System.Reflection;
using Demands.Request;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Demands.Application.Requests;

/// <summary>
/// Registers the requests of an assembly: every concrete request type (transient, as itself and as
/// IRequestDTO, so binders can create it by name), every request handler (scoped) with its
/// descriptor, and every request pipeline (scoped) with its descriptor. An assembly is scanned
/// once however often it is passed.
/// </summary>
public static class RequestServiceCollectionExtensions
{
	public static IServiceCollection AddRequestDescriptorsFrom(this IServiceCollection self, Assembly assembly)
	{
		var marker = new ScannedRequestAssembly(assembly);
		if (self.Any(x => x.ServiceType == typeof(ScannedRequestAssembly) && !x.IsKeyedService && Equals(x.ImplementationInstance, marker)))
			return self;
		self.AddSingleton(marker);

		var types = GetLoadableTypes(assembly)
			.Where(x => x.IsClass && !x.IsAbstract && !x.IsGenericTypeDefinition)
			.ToList();

		foreach (var type in types)
		{
			if (typeof(IRequestDTO).IsAssignableFrom(type) && type.GetConstructors().Length > 0)
			{
				self.TryAddTransient(type);
				self.AddTransient(typeof(IRequestDTO), type);
			}

			if (typeof(IRequestHandler).IsAssignableFrom(type))
				AddHandler(self, type);

			if (typeof(IRequestPipeline).IsAssignableFrom(type))
			{
				var requestType = FindGenericArguments(type, typeof(RequestPipeline<>))?[0]
					?? FindInterfaceArguments(type, typeof(IRequestPipeline<>))?[0];
				if (requestType == null)
					continue;
				self.TryAddScoped(type);
				self.AddSingleton(new RequestPipelineDescriptor(type, requestType));
			}
		}

		return self;
	}

	private static void AddHandler(IServiceCollection self, Type handlerType)
	{
		self.TryAddScoped(handlerType);

		var documentArguments = FindGenericArguments(handlerType, typeof(DocumentQueryHandler<,>))
			?? FindGenericArguments(handlerType, typeof(DocumentCommandHandler<,>));
		if (documentArguments != null)
		{
			var descriptor = new DocumentRequestDescriptor(documentArguments[0], handlerType, documentArguments[1]);
			self.AddSingleton(descriptor);
			self.AddSingleton<RequestDescriptor>(descriptor);
			return;
		}

		var requestType = FindGenericArguments(handlerType, typeof(RequestHandler<>))?[0];
		if (requestType != null)
			self.AddSingleton(new RequestDescriptor(requestType, handlerType));
	}

	/// <summary>The type arguments of the closed generic base class of the open one, or null.</summary>
	private static Type[] FindGenericArguments(Type type, Type openGenericBase)
	{
		for (var current = type; current != null && current != typeof(object); current = current.BaseType)
		{
			if (current.IsGenericType && current.GetGenericTypeDefinition() == openGenericBase)
				return current.GetGenericArguments();
		}

		return null;
	}

	private static Type[] FindInterfaceArguments(Type type, Type openGenericInterface)
		=> type.GetInterfaces()
			.FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == openGenericInterface)
			?.GetGenericArguments();

	private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
	{
		try
		{
			return assembly.GetTypes();
		}
		catch (ReflectionTypeLoadException e)
		{
			return e.Types.Where(x => x != null);
		}
	}

	/// <summary>Marks an assembly already scanned.</summary>
	private sealed record ScannedRequestAssembly(Assembly Assembly);
}

/*
 * Builds, for each document type id, a table from request name to handler type. It starts from the
 * handler descriptors declared per model type and lets types derived from Document inherit their
 * base type's handlers. It then adds generic default handlers for command DTOs that no descriptor
 * covers, after which the table is read-only.
 */
using Demands.Application.View.CommandHandlers;
using Demands.Application.View.DTO.Command;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Request;
using Demands.Services;
using Demands.Services.Types;
using Solo.Toolbox.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Application.Requests;

public class DocumentRequestResolver : IDocumentRequestResolver
{
	private readonly IReadOnlyDictionary<Guid, IReadOnlyDictionary<string, Type>> _documentTypeIdRequestResolver;
	private readonly IDocumentCommandTypeNameResolver _typeNameResolver;

	/// <summary>
	/// Throws for an unknown document type id, but returns null for an unknown request name.
	/// </summary>
	public Type? GetHandlerType(IDocumentRequestDTO request)
		=> _documentTypeIdRequestResolver[request.DocumentTypeId].GetValueOrDefault(request.RequestName);

	public IEnumerable<Type> GetHandlerTypes(Document document)
		=> _documentTypeIdRequestResolver[document.Type.Id].Values;

	public DocumentRequestResolver(IEnumerable<IRequestDTO> requests, IEnumerable<DocumentRequestDescriptor> requestDescriptors, IDocumentTypeProvider documentTypeProvider, IDocumentCommandTypeNameResolver typeNameResolver)
	{
		_typeNameResolver = typeNameResolver;
		var documentTypes = documentTypeProvider.GetAllTypes();
		var modelTypes = GetModelTypes(documentTypes);
		var requestDescriptorsList = requestDescriptors.ToList();
		// Each model type maps request DTO type to handler type, from the explicit descriptors
		// only.
		var modelTypeResolverMap = requestDescriptorsList
			.GroupBy(x => x.DocumentType)
			.ToDictionary(x => x.Key, x => x.ToDictionary(y => y.RequestType, y => y.HandlerType));
		// This is a breadth-first walk down from Document, so a base type's map is complete before
		// its derived types read it. Document itself must have descriptors or the indexer below
		// throws.
		var modelTypesToProcess = new List<Type> { typeof(Document) };
		while (modelTypesToProcess.Any())
		{
			var modelTypeToProcess = modelTypesToProcess.First();
			var derivedTypesList = modelTypes
				.Where(x => x.BaseType == modelTypeToProcess)
				.ToList();
			var rootTypeResolver = modelTypeResolverMap[modelTypeToProcess];
			foreach (var derivedType in derivedTypesList)
			{
				var derivedTypeResolver = modelTypeResolverMap.GetOrDefault(derivedType);
				if (derivedTypeResolver == null)
				{
					// A derived type with no descriptors of its own shares its base type's
					// dictionary instance.
					modelTypeResolverMap.Add(derivedType, rootTypeResolver);
				}
				else
				{
					// This copies base entries the derived type does not override. A base request
					// type R is skipped when the derived type maps R or any subclass of R, so the
					// more specific handler wins.
					rootTypeResolver
						.Where(x => !derivedTypeResolver.Keys.Any(y => y == x.Key || x.Key.IsAssignableFrom(y)))
						.ExceptBy(derivedTypeResolver, x => x.Key)
						.ForEach(x => derivedTypeResolver.Add(x.Key, x.Value));
				}

				modelTypesToProcess.Add(derivedType);
			}

			modelTypesToProcess.Remove(modelTypeToProcess);
		}

		// This turns request DTO types into request names, keeping the first descriptor per name.
		// ToDictionary throws if two kept descriptors share a request type.
		var requestTypeNameMap = requestDescriptorsList
			.DistinctBy(x => x.RequestName)
			.ToDictionary(x => x.RequestType, x => x.RequestName);
		// Each document type gets a fresh dictionary, so the handlers registered below stay with
		// that type.
		var documentTypeResolver = documentTypes.ToDictionary(x => x.Id,
			x => modelTypeResolverMap[x.ModelType].ToDictionary(y => requestTypeNameMap[y.Key], y => y.Value));
		// This must run after documentTypeResolver exists and before it is frozen into the
		// read-only field.
		RegisterCommandHandlers<DocumentCommandViewDTO>(typeof(DefaultDocumentCommandViewHandler<,,>), x => x.CommandType);
		RegisterCommandHandlers<Demands.Mobile.DTO.Command.DocumentCommandMobileDTO>(typeof(Mobile.CommandHandlers.Documents.DefaultDocumentCommandMobileHandler<,,>),
			x => _typeNameResolver.GetType(x.CommandTypeName));
		_documentTypeIdRequestResolver =
			documentTypeResolver.ToDictionary(x => x.Key, x => (IReadOnlyDictionary<string, Type>)x.Value);

		void RegisterCommandHandlers<TDocumentCommandDTO>(Type defaultHandler, Func<TDocumentCommandDTO, Type> keySelector)
			where TDocumentCommandDTO : IDocumentCommandDTO
		{
			// This groups the command DTO classes by the command type their key selector yields.
			var requestTypeResolverMap = requests.OfType<TDocumentCommandDTO>()
				.GroupBy(keySelector)
				.ToDictionary(x => x.Key, IReadOnlyCollection<Type> (x) => x.Select(c => c.GetType()).ToList());
			foreach (var documentType in documentTypes)
			{
				var resolver = documentTypeResolver[documentType.Id];
				foreach (var type in documentType.CommandTypeActionMap.Keys)
				{
					var requestTypes = requestTypeResolverMap.GetOrDefault(type) ?? Array.Empty<Type>();
					if(requestTypes.IsEmpty())
						continue;
					// An explicit descriptor whose name matches a DTO class name takes precedence
					// over the default handler.
					if (requestTypes.Any(t => resolver.ContainsKey(t.Name)))
						continue;
					// This throws if more than one DTO class maps to the same command type.
					var requestType = requestTypes.Single();
					var documentModelType = documentType.ModelType;
					// The default handler is closed over the command type, request DTO class and
					// document model type, for example Handler<C, R, M>.
					var classType = defaultHandler.MakeGenericType(type, requestType, documentModelType);
					resolver.Add(requestType.Name, classType);
				}
			}
		}
	}

	/// <summary>
	/// This gathers every distinct model type plus its base types. For a type C : B : Document it
	/// yields C and B, and Document appears only when it is itself a model type.
	/// </summary>
	private List<Type> GetModelTypes(IEnumerable<DocumentType> documentTypes)
	{
		return documentTypes
			.Select(x => x.ModelType)
			.SelectMany(ModelTypeHierarchy)
			.Distinct()
			.ToList();

		static IEnumerable<Type> ModelTypeHierarchy(Type modelType)
		{
			if (modelType == typeof(Document))
				yield return modelType;

			while (modelType != null && modelType != typeof(Document))
			{
				yield return modelType;
				modelType = modelType.BaseType!;
			}
		}
	}
}

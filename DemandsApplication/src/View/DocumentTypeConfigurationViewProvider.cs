/*
 * Holds document-type custom configurations keyed by document type id and editor control factories
 * keyed by view DTO type, both built once in the constructor. GetView turns a document type into a
 * configuration view DTO, and GetControlFactory picks an editor for that DTO. GetConfiguration and
 * Update turn an edited DTO back into a model and pass it to the cached instance. GetView and
 * Update change the cached objects in place, so later calls see those changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentTypeConfigurations;
using Demands.Common.Configurations;
using Demands.Core.Model.DocumentTypeConfigurations;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.Exceptions;
using Demands.Services.Types;
using Solo.Toolbox.Configurations;
using Solo.Toolbox.Extensions;

namespace Demands.Application.View
{
	/// <summary> Поставщик представлений и конфигураций вида документа </summary>
	public class DocumentTypeConfigurationViewProvider
	{
		/// <summary>
		/// Custom configurations keyed by document type id; GetView and Update hand out and change
		/// these same instances.
		/// </summary>
		private readonly Dictionary<Guid, IDocumentTypeCustomConfiguration> _documentConfigurationById = new Dictionary<Guid, IDocumentTypeCustomConfiguration>();
		private readonly Dictionary<Type, IDocumentTypeConfigurationControlFactory> _controlFactories = new Dictionary<Type, IDocumentTypeConfigurationControlFactory>();
		private readonly IDocumentTypeProvider _documentTypeProvider;

		/// <summary> Конструктор </summary>
		public DocumentTypeConfigurationViewProvider(IEnumerable<ICustomConfiguration> configurations, IEnumerable<IDocumentTypeConfigurationControlFactory> controlFactories, IDocumentTypeProvider documentTypeProvider)
		{
			// OfType drops configurations of other kinds, and ToDictionary throws if two
			// configurations share a DocumentTypeId.
			_documentConfigurationById = configurations.OfType<IDocumentTypeCustomConfiguration>().ToDictionary(x => x.DocumentTypeId);
			_controlFactories = controlFactories.ToDictionary(x => x.Type);
			// Id is set to the type id so that GetConfiguration, which looks up by the view's Id,
			// finds the stored configuration again.
			_documentConfigurationById.Values.ForEach(x => x.Id = x.DocumentTypeId);
			_documentTypeProvider = documentTypeProvider;
		}

		/// <summary> Вернуть тип конфигурации для типа документа </summary>
		public Type? GetConfigurationType(Guid typeId)
		{
			return _documentConfigurationById.GetValueOrDefault(typeId)?.GetType();
		}

		/// <summary> Возвращает реальную конфигурацию вида документа </summary>
		public DocumentTypeConfiguration GetConfiguration(BaseDocumentTypeConfigurationViewDTO configView)
		{
			// A view without Type is treated as the plain configuration DTO and converted without
			// any stored custom configuration.
			if (configView.Type == null)
			{
				return (configView as DocumentTypeConfigurationViewDTO).FromViewDTO();
			}

			var config = _documentConfigurationById.GetOrDefault(configView.Id);

			return configView.FromViewDTO(config);
		}

		/// <summary> Возвращает фабрику контрола для редактирования конфигурации вида документа </summary>
		public IDocumentTypeConfigurationControlFactory GetControlFactory(BaseDocumentTypeConfigurationViewDTO configView)
		{
			// Looks up a factory by the DTO's runtime type and falls back to the one registered
			// for the plain DocumentTypeConfigurationViewDTO.
			return _controlFactories.GetOrDefault(configView.GetType()) ?? _controlFactories.GetOrDefault(typeof(DocumentTypeConfigurationViewDTO));
		}

		/// <summary> Возвращает представление конфигурации вида документа </summary>
		public BaseDocumentTypeConfigurationViewDTO? GetView(Guid typeId)
		{
			var type = _documentTypeProvider.GetType(typeId);

			// Throws NotFoundException when the provider resolved the id to UnknownDocument.
			Validate(type);

			var configuration = _documentConfigurationById.GetValueOrDefault(typeId);

			if (configuration == null)
			{
				// With no custom configuration, a default one is built from the type's own id,
				// names and discussion scope.
				return new DocumentTypeConfiguration
				{
					Id = type.Id,
					Name = type.Name,
					ShortName = type.ShortName,
					DiscussionMessageReceiverScope = type.DiscussionMessageReceiverScope
				}.ToViewDTO();
			}

			var config = configuration as DocumentTypeConfiguration;

			if (configuration is not DocumentTypeConfiguration)
			{
				throw new Services.Exceptions.ValidationException("Неверный тип конфигурации");
			}

			// Name, short name and discussion scope are always taken from the document type, and
			// they overwrite the values in the cached instance.
			config.Name = type.Name;
			config.ShortName = type.ShortName;

			config.DiscussionMessageReceiverScope = type.DiscussionMessageReceiverScope;

			return configuration.ToViewDTO() as BaseDocumentTypeConfigurationViewDTO;
		}

		/// <summary> Обновляет конфигурацию </summary>
		public void Update(DocumentTypeConfiguration editedConfig)
		{
			// Edited configurations that are not custom ones are ignored. For custom ones, the
			// indexer throws KeyNotFoundException when the type has no stored configuration.
			if (editedConfig is not IDocumentTypeCustomConfiguration configuration)
			{
				return;
			}

			var current = _documentConfigurationById[configuration.DocumentTypeId];

			current.Clone(editedConfig);
		}

		private static void Validate(DocumentType type)
		{
			if (type.ModelType == typeof(UnknownDocument))
			{
				throw new NotFoundException("Не найден тип документа");
			}
		}
	}
}

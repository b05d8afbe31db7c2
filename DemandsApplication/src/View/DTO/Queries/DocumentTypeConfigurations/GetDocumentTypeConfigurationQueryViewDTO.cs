/*
 * Query for a single document type configuration by its Id.
 */
using System;

namespace Demands.Application.View.DTO.Queries.DocumentTypeConfigurations;

public class GetDocumentTypeConfigurationQueryViewDTO : QueryViewDTO
{
    public Guid Id { get; set; }
}

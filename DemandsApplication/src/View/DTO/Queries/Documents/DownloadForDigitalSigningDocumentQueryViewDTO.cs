/*
 * Adds no members to DocumentQueryViewDTO, so its type alone marks this download kind.
 */
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Queries.Documents;

public class DownloadForDigitalSigningDocumentQueryViewDTO : DocumentQueryViewDTO
{
}

/*
 * Adds no members to DocumentQueryViewDTO, so its type alone marks a plain document download.
 */
namespace Demands.Application.View.DTO.Queries;

public class DownloadDocumentQueryViewDTO : DocumentQueryViewDTO
{
}

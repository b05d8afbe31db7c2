/*
 * Adds no members to DocumentQueryViewDTO, so its type alone marks the detached-signatures
 * download.
 */
namespace Demands.Application.View.DTO.Queries;

public class DownloadDetachedDigitalSignaturesDocumentQueryViewDTO : DocumentQueryViewDTO
{
}

/*
 * Document query with no fields of its own, used for a document's access data.
 */
using Demands.Common;

namespace Demands.Application.View.DTO.Queries;

public class DocumentAccessQueryViewDTO : DocumentQueryViewDTO
{
}

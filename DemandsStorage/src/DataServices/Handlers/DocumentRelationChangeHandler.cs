/*
 * Applies document relation changes using only the base entity handler behaviour.
 */
using Demands.Core.Data.DTO;
using Demands.Storage.Model;

namespace Demands.Storage.DataServices.Handlers;

public class DocumentRelationChangeHandler : EntityChangeHandler<DocumentRelationRecord, DocumentRelationDataDTO>
{
}

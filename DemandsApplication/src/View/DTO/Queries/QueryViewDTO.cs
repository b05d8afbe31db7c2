using Demands.Request;
using Newtonsoft.Json;

namespace Demands.Application.View.DTO.Queries;

/// <summary>
/// A query of the web client, sent under its type name and on behalf of one of the user's
/// profiles.
/// </summary>
public abstract class QueryViewDTO : ViewDTO, IQueryDTO
{
	public string RequestName => GetType().Name;

	public Guid ProfileId { get; set; }
}

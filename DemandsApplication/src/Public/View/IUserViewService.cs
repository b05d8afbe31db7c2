using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.Public.View;

/// <summary>The current user for the web client, and the queries and commands not tied to a document.</summary>
public interface IUserViewService
{
	/// <summary>"full" or "readonly" for impersonators; null otherwise.</summary>
	string GetImpersonationMode();

	Task<object> ExecuteQuery(QueryViewDTO dto, CancellationToken ct);

	Task<object> ExecuteCommand(CommandViewDTO dto, CancellationToken ct);
}

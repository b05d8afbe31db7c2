using Demands.Core.Model.Commands;
using Demands.Request;
using Newtonsoft.Json;

namespace Demands.Application.View.DTO.Command;

/// <summary>
/// A document command of the web client: the model command it stands for (CommandType) and the
/// document it runs on. Id is the command's id, kept by its draft.
/// </summary>
public abstract class DocumentCommandViewDTO : CommandViewDTO, IDocumentCommandDTO
{
	public Guid Id { get; set; }

	public Guid DocumentId { get; set; }

	public Guid DocumentTypeId { get; set; }

	/// <summary>The model command type (a <see cref="DocumentCommand"/>).</summary>
	[JsonIgnore]
	public abstract Type CommandType { get; }

	/// <summary>The request's type name, as the client sends it.</summary>
	public virtual string Type => GetType().Name;
}

/// <summary>A web client command standing for the model command TCommand.</summary>
public abstract class DocumentCommandViewDTO<TCommand> : DocumentCommandViewDTO
	where TCommand : DocumentCommand
{
	[JsonIgnore]
	public override Type CommandType => typeof(TCommand);
}

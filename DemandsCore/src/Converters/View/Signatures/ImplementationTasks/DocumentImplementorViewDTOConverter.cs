/*
 * Maps DocumentImplementor to and from its view DTO. When mapping back from the DTO, Deadline,
 * Controllers, Task, Verifier and VerifierResponsible are ignored, so they keep their existing
 * values on the destination.
 */
using Demands.Core.Model;
using Demands.Application.View.DTO;
using AutoMapper;

namespace Demands.Core.Converters.View.Signatures.ImplementationTasks;

public class DocumentImplementorViewDTOConverter : AutomapperViewDTOConverter<DocumentImplementor, DocumentImplementorViewDTO>
{
	protected override void ConfigureFromDTO(IMappingExpression<DocumentImplementorViewDTO, DocumentImplementor> config)
	{
		config.ForMember(x => x.Deadline, x => x.Ignore())
			.ForMember(x => x.Controllers, x => x.Ignore())
			.ForMember(x => x.Task, x => x.Ignore())
			.ForMember(x => x.Verifier, x => x.Ignore())
			.ForMember(x => x.VerifierResponsible, x => x.Ignore());
	}
}

/*
 * Command input carrying an edited registry as one view.
 */
using Demands.Application.View.DTO.Registries;

namespace Demands.Application.View.DTO.Command.Registries
{
	public class EditRegistryCommandViewDTO : CommandViewDTO
	{
		public RegistryViewDTO Registry { get; set; }
	}
}

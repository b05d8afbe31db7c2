/*
 * Converts between DocumentImplementor and its mobile DTO, and customizes only the inbound
 * direction. When mapping back from the DTO, the deadline, controllers, task and verifier members
 * are excluded, so the DTO never supplies them.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Mobile.DTO.Documents;
using System.Threading.Tasks;

namespace Demands.Core.Converters.Mobile.Signature.ImplementationTasks
{
    public class DocumentImplementorMobileDTOConverter : AutomapperMobileDTOConverter<DocumentImplementor, DocumentImplementorMobileDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<DocumentImplementorMobileDTO, DocumentImplementor> config)
        {
            // These members keep whatever the destination object already holds. Other members
            // follow the base mapping.
            config.ForMember(x => x.Deadline, x => x.Ignore())
                  .ForMember(x => x.Controllers, x => x.Ignore())
                  .ForMember(x => x.Task, x => x.Ignore())
                  .ForMember(x => x.Verifier, x => x.Ignore())
                  .ForMember(x => x.VerifierResponsible, x => x.Ignore())
                  ;
        }
    }
}

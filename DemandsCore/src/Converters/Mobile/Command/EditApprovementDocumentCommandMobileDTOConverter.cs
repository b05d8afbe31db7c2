/*
 * Maps EditApprovementDocumentCommand to and from its mobile DTO using only the shared
 * document-command rules, because it overrides neither mapping direction.
 */
using AutoMapper;
using Demands.Core.Converters.Mobile;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Mobile;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
    public class
        EditApprovementDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<EditApprovementDocumentCommand, EditApprovementDocumentCommandMobileDTO>
    {
    }
}

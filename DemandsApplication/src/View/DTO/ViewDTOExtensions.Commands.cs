using Demands.Application.View.DTO.Command;
using Demands.Core;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions
    {
        /// <summary>
        /// The web client form of a document command, by the view converter registered for the
        /// command's runtime type and TCommandViewDTO.
        /// </summary>
        public static TCommandViewDTO ToCommandViewDTO<TCommandViewDTO>(this IDocumentCommand self)
            where TCommandViewDTO : DocumentCommandViewDTO
        {
            var converter = Service<DTOConverter>.GetInstance()
                .Get(DTOConverterMark.View, self.GetType(), typeof(TCommandViewDTO))
                .Single();
            return (TCommandViewDTO)converter.ConvertToDTO(self);
        }

        /// <summary>
        /// The command a web client form stands for, on the given document, by the view converter
        /// registered for the form's command type and runtime type.
        /// </summary>
        public static DocumentCommand FromCommandViewDTO(this DocumentCommandViewDTO self, Document document)
        {
            var converter = Service<DTOConverter>.GetInstance()
                .Get(DTOConverterMark.View, self.CommandType, self.GetType())
                .Single();
            var command = (DocumentCommand)converter.ConvertFromDTO(self, document);
            command.Document = document;
            return command;
        }
    }
}

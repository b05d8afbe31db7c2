using Demands.Application.View.DTO.DocumentDetails;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions
    {
        /// <summary>The document with its details, by the one view converter registered for the pair.</summary>
        public static DocumentDetailsViewDTO ToViewDTO(this Demands.Core.Model.DocumentDetails self) =>
            ToDTO<Demands.Core.Model.DocumentDetails, DocumentDetailsViewDTO>(self);
    }
}

/*
 * Generic base for document fields whose value converts through DTO converters. It extends the
 * Public generic converter with a mobile direction that uses the Mobile converter mark and the
 * TMobileDTO type.
 */
using Demands.Application;
using Demands.Core.Data.DTO;
using Demands.Application.View.DTO;
using Demands.Mobile.DTO;
using Demands.DTO;


namespace Demands.Core.Converters.DocumentFields
{
    public class DocumentFieldConverter<TObject, TDataDTO, TViewDTO, TApiDTO, TMobileDTO> : Public.DocumentFields.DocumentFieldConverter<TObject, TDataDTO, TViewDTO, TApiDTO>, IDocumentFieldMobileConverter
        where TDataDTO : DataDTO
        where TViewDTO : ViewDTO
        where TApiDTO : ApiDTO
        where TMobileDTO : MobileDTO
    {
        public DocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public virtual object ToMobileDTO(object value)
        {
            // Null passes through as null. Any other value must be a TObject and is converted by
            // the inherited ToDTO with the Mobile mark.
            return value == null
                ? null
                : ToDTO<TMobileDTO>((TObject) value, DTOConverterMark.Mobile);
        }

        /// <summary>
        /// Virtual, so a field type can replace the mobile mapping; null again passes through.
        /// </summary>
        public virtual object FromMobileDTO(object value)
        {
            return value == null
                ? null
                : (object) FromDTO<TMobileDTO>((TMobileDTO) value, DTOConverterMark.Mobile);
        }
    }
}

/*
 * Generic base for list-valued document fields whose items convert through DTO converters obtained
 * from the DTOConverter service. Both mobile directions map the items one at a time through the
 * static helpers. The helpers look up the single converter for TObject and the wanted DTO type
 * under a given mark.
 */
using Demands.Application;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;
using Demands.Application.View.DTO;
using Demands.Mobile.DTO;
using Demands.DTO;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Demands.Core.Converters.DocumentFields
{
    public class ListDocumentFieldConverter<TObject, TDataDTO, TViewDTO, TApiDTO, TMobileDTO> :
        Public.DocumentFields.ListDocumentFieldConverter<TObject, TDataDTO, TViewDTO, TApiDTO>,
        IDocumentFieldMobileConverter
        where TDataDTO : DataDTO
        where TViewDTO : ViewDTO
        where TApiDTO : ApiDTO
        where TMobileDTO : MobileDTO
    {
        public ListDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            // Expects a non-null List<TObject>. Each item is converted with the Mobile mark, and
            // the order is kept.
            return ((List<TObject>)value).Select(x => ToDTO<TMobileDTO>(x, DTOConverterMark.Mobile)).ToList();
        }

        public object FromMobileDTO(object value)
        {
            return ((List<TMobileDTO>)value).Select(x => FromDTO<TMobileDTO>(x, DTOConverterMark.Mobile)).ToList();
        }

        protected static TObject FromDTO<TDTO>(TDTO dto, DTOConverterMark mark)
        {
            // No owning document is passed, so the converter receives a null Document.
            return (TObject)GetConverter<TDTO>(mark).ConvertFromDTO(dto, (Document)null);
        }

        protected static TDTO ToDTO<TDTO>(TObject entity, DTOConverterMark mark)
        {
            return (TDTO)GetConverter<TDTO>(mark).ConvertToDTO(entity);
        }

        private static IDTOConverter GetConverter<TDTO>(DTOConverterMark mark)
        {
            // Single throws when no converter, or more than one, is found for this mark and type
            // pair, so exactly one must exist.
            return Service<DTOConverter>.GetInstance().Get(mark, typeof(TObject), typeof(TDTO)).Single();
        }
    }
}

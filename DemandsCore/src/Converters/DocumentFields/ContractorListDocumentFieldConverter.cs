/*
 * Converts a list of contractors to and from mobile DTOs item by item, adding mobile conversion to
 * the Public list converter.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Contractors;
using Demands.Core.Model.Contractors;
using Demands.Mobile.DTO.Documents.Contractors;

namespace Demands.Core.Converters.DocumentFields
{
    public class ContractorListDocumentFieldConverter : Public.DocumentFields.ContractorListDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        /// <summary>
        /// Takes no API flag: only disableViewConvert reaches the base, and the mobile flag is
        /// stored here.
        /// </summary>
        public ContractorListDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            // Expects a non-null List<Contractor>, and the order and count of items are kept.
            return ((List<Contractor>)value).Select(x => x.ToMobileDTO()).ToList();
        }

        public object FromMobileDTO(object value)
        {
            return ((List<ContractorMobileDTO>)value).Select(x => x.FromMobileDTO()).ToList();
        }
    }
}

/*
 * Gives the past-years remaining vacation days field a mobile conversion that keeps the dictionary
 * form in both directions, on top of the Public converter.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Data.DTO;
using System.Collections.Generic;
using Demands.Mobile.DTO;

namespace Demands.Core.Converters.DocumentFields
{
    public class PastYearsRemainingVacationDaysDocumentFieldConverter : Public.DocumentFields.PastYearsRemainingVacationDaysDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public PastYearsRemainingVacationDaysDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            return value;
        }

        public object FromMobileDTO(object value)
        {
            // The cast passes null through but throws InvalidCastException for any object that is
            // not a Dictionary<int, int>. The same instance is returned.
            return (Dictionary<int, int>)value;
        }
    }
}

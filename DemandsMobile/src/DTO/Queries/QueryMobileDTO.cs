/*
 * Base query holding a profile id and RequestName, taken from the runtime type's name.
 */
using Demands.Request;
using System;

namespace Demands.Mobile.DTO.Queries
{
    public class QueryMobileDTO : MobileDTO, IQueryDTO
    {
        public string RequestName => GetType().Name;

        public Guid ProfileId { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Autocompletes
{
    /// <summary>
    /// Base for lookups over entities with Guid ids. IdsToRemove starts as an empty list, but
    /// IdsToFilter stays null until it is set.
    /// </summary>
    public abstract class EntityAutocompleteQueryMobileDTO : AutocompleteQueryMobileDTO
    {
        /// <summary> Идентификаторы элементов, которые нужно исключить</summary>
        public List<Guid> IdsToRemove { get; set; } = new List<Guid>();

        /// <summary> Идентификаторы элементов, которые нужно также включить в результат </summary>
        public List<Guid> IdsToFilter { get; set; }
    }
}

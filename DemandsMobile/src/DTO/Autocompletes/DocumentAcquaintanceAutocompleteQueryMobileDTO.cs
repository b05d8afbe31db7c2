using System;

namespace Demands.Mobile.DTO.Autocompletes
{
    /// <summary> Ознакомленные в карточке документа </summary>
    public class DocumentAcquaintanceAutocompleteQueryMobileDTO : EntityAutocompleteQueryMobileDTO
    {
        /// <summary> Подписываемый документ </summary>
        public Guid DocumentId { get; set; }

        /// <summary> Слот, в котором будут ознакомлены </summary>
        public Guid? ImplementationSlotId { get; set; }
    }
}

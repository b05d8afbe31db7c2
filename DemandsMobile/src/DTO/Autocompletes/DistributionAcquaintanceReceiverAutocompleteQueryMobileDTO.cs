using System;

namespace Demands.Mobile.DTO.Autocompletes
{
    /// <summary> Получатели ознакомления в проекте распределения </summary>
    public class DistributionAcquaintanceReceiverAutocompleteQueryMobileDTO : EntityAutocompleteQueryMobileDTO
    {
        /// <summary> Подписываемый документ </summary>
        public Guid DocumentId { get; set; }

        /// <summary> Слот </summary>
        public Guid? ImplementationSlotId { get; set; }
    }
}

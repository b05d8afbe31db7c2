using System;

namespace Demands.Mobile.DTO.Autocompletes
{
    /// <summary> Запрос выпадающего списка </summary>
    public abstract class AutocompleteQueryMobileDTO
    {
        /// <summary> Строка для поиска </summary>
        public string Term { get; set; }

        /// <summary> Профиль клиента </summary>
        public Guid ProfileId { get; set; }

        /// <summary> Тип </summary>
        public string Type => GetType().Name;
    }
}

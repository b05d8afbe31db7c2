using System.Collections.Generic;

namespace Demands.Mobile.DTO.Autocompletes
{
    /// <summary> Результат выполнения выпадающего списка </summary>
    public class AutocompleteQueryResult : AutocompleteQueryResult<object>
    { }

    /// <summary> Результат выполнения выпадающего списка </summary>
    /// <typeparam name="TItem"> Тип элемента </typeparam>
    public class AutocompleteQueryResult<TItem>
    {
        /// <summary> Найденные элементы </summary>
        public List<TItem> Items { get; set; }

        /// <summary> Есть еще потенциальные элементы </summary>
        public bool HasMoreItems { get; set; }
    }
}

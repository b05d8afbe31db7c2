namespace Demands.Mobile.DTO.Autocompletes
{
    /// <summary> Элемент выпадающего списка </summary>
    /// <typeparam name="T"> Тип значения, который содержит элемент </typeparam>
    public class AutocompleteMobileItem<T>
    {
        /// <summary> Значение </summary>
        public T Value { get; set; }

        /// <summary> Доступен </summary>
        public bool IsAvailable { get; set; }

        /// <summary> Релевантность (Если массив items будет пришедший с сервера иметь элементы несортированные по релевантности, 
        /// то выпадающий список отсортирует и отобразит элементы так, как нужно, в соответствии со степенью на сколько 
        /// элемент подходит под выполняемый поиск) </summary>
        public int RelevanceScore { get; set; }

        /// <summary> Заголовок - по нему можно фильтровать \ сортировать. Может содержать html. </summary>
        public string Title { get; set; }

        /// <summary> Подзаголовок - будет отображен несколько тусклее, чем заголовок. Может содержать html. </summary>
        public string Subtitle { get; set; }

        /// <summary> Аватар или логотип, отображается рядом с заголовком. Может содержать html. </summary>
        public string ImageUrl { get; set; }

        /// <summary> Комментарий, отображается справа. По нему можно фильтровать и сортировать. Может содержать html. </summary>
        public string Comment { get; set; }

        /// <summary> Элемент списка </summary>
        public AutocompleteMobileItem()
        { }

        /// <summary> Элемент списка </summary>
        /// <param name="value"> Значение </param>
        public AutocompleteMobileItem(T value)
        {
            // Only this constructor marks the item as available. The parameterless one, used by
            // deserialization, leaves IsAvailable false unless the payload sets it, and leaves
            // RelevanceScore at 0.
            IsAvailable = true;
            // The title, subtitle, image and comment stay null here, so the caller must fill them
            // for display. They may contain html.
            Value = value;
        }
    }
}

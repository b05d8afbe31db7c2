using Demands.Tablet.DTO.Employee;
using Demands.Tablet.DTO.Search;
using System.Collections.Generic;

namespace Demands.Tablet.DTO
{
    /// <summary>
    /// DTO для работы с пользователем
    /// </summary>
    public class UserTabletDTO
    {
        /// <summary>
        /// Профиль
        /// </summary>
        public ProfileTabletDTO Profile { get; set; }

        /// <summary>
        /// Вкладки, доступные пользователю
        /// </summary>
        public List<TabTabletDTO> Tabs { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public UserTabletDTO()
        {
            // Defaults to an empty list so that a user with no tabs yields an empty Tabs list
            // instead of null.
            Tabs = new List<TabTabletDTO>();
        }
    }
}

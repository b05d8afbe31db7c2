using System;

namespace Demands.Tablet.DTO.Employee
{
    /// <summary>
    /// Подразделение организации
    /// </summary>
    public class OrgUnitTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id подразделения
        /// </summary>
        public Guid Id { get; set; }
        
        /// <summary>
        /// Название подразделения
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Краткое название подразделения
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// ФИО руководителя подразделения
        /// </summary>
        public string BossName { get; set; }

        /// <summary>
        /// Подразделение вышестоящего уровня
        /// </summary>
        public OrgUnitTabletDTO HiLevelOrgUnit { get; set; }
    }
}

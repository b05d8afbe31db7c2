using System;

namespace Demands.Tablet.DTO.Employee
{
    /// <summary>
    /// Данные сотрудника
    /// </summary>
    public class AppointmentTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id назначения
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Должность
        /// </summary>
        public string PostName { get; set; }

        /// <summary>
        /// Должность с группами
        /// </summary>
        public string FullPostName { get; set; }

        /// <summary>
        /// Подразделение к которому это назначение относится
        /// </summary>
        public OrgUnitTabletDTO OrgUnit { get; set; }

        /// <summary>
        /// Сотрудник к которому это назначение относится
        /// </summary>
        public EmployeeTabletDTO Employee { get; set; }
    }
}

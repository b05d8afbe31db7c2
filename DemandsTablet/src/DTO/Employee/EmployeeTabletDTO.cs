using System;
using System.Collections.Generic;

namespace Demands.Tablet.DTO.Employee
{
    /// <summary>
    /// Представление сотрудника
    /// </summary>
    public class EmployeeTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id сотрудника
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Имя
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Отчество
        /// </summary>
        public string MiddleName { get; set; }

        /// <summary>
        /// Фамилия
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Пол
        /// </summary>
        public Gender Gender { get; set; }

        /// <summary>
        /// Номера телефонов
        /// </summary>
        public List<string> Phones { get; set; }

        /// <summary>
        /// Главный Назначение
        /// 
        /// Для какого либо назначения выставлять свойство <see cref="AppointmentTabletDTO.PostName"/> неудобно.
        /// Т.е. перед каждой вью нужно сначала получить <see cref="EmployeeTabletDTO"/> и получить сначала главный должность
        /// Да и никакой бизнесс-логики в этом свойстве нет.
        /// </summary>
        public string MainAppointmentPostName { get; set; }

        /// <summary>
        /// Главное Подразделение
        /// </summary>
        public string MainAppointmentOrgUnitName { get; set; }
    }
}

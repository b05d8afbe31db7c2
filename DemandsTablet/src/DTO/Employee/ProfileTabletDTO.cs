using System;

namespace Demands.Tablet.DTO.Employee
{
    /// <summary>
    /// Представление профиля пользователя
    /// </summary>
    public class ProfileTabletDTO : TabletDTO
    {
        /// <summary>
        /// Id профиля
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Тип профиля
        /// </summary>
        public ProfileType Type { get; set; }

        /// <summary>
        /// Назначение
        /// </summary>
        public AppointmentTabletDTO Appointment { get; set; }

        /// <summary>
        /// Для какого пользователя создан профиль
        /// Заполняется только когда Type == ProfileType.RealEmployee и интересует какой именно реальный является
        /// владельцем профиля
        /// </summary>
        public EmployeeTabletDTO RealEmployee { get; set; }
    }
}

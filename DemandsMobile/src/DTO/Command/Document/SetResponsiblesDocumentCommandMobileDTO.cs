using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда назначения исполнителей </summary>
    public class SetResponsiblesDocumentCommandMobileDTO : DocumentCommandMobileDTO, IDisplayCollapsedAfterDelegation
    {
        /// <summary>Идентификатором задачи либо назначения или делегирования ответственности или процесса подчиненного.</summary>
        public Guid? TaskId => GranterDelegation?.TaskId ?? Slot?.TaskId;

        /// <summary> Взять в работу. Для последующего участия в реализации документа </summary>
        public bool AutoImplement { get; set; }

        /// <summary> Слот реализации </summary>
        public ImplementationSlotMobileDTO Slot { get; set; }

        /// <summary> Делегирование ответственности </summary>
        public ImplementationDelegationMobileDTO GranterDelegation { get; set; }

        /// <summary> Подается ли ответственные по делегированию ответственности (показывать ли только одного) </summary>
        [Required]
        public bool? CanSetMultipleResponsibles { get; set; }

        /// <summary> Разрешено ли изменять взято в работу для последующего участия в реализации документа </summary>
        public bool? CanSetAutoImplement { get; set; }

        /// <summary> Разрешено ли назначаемым исполнителям брать в работу </summary>
        public bool? CanSetAllowImplement { get; set; }

        /// <summary> Разрешено ли назначаемым исполнителям делегировать действия от имени ответственного </summary>
        public bool? DefaultAllowDelegateOnBehalfOfGranter { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "SetResponsiblesDocumentCommand";

        /// <summary> Должности сотрудников, которых нужно назначить исполнителями и указания им </summary>
        [Required]
        public List<ResponsibleMobileDTO> Responsibles { get; set; } = new List<ResponsibleMobileDTO>();

        /// <summary> "Расширенный" исполнитель </summary>
        public class ResponsibleMobileDTO : MobileDTO
        {
            /// <summary> Идентификатор делегирования ответственности (показывать среди подсказок от них) </summary>
            public Guid? DelegationId { get; set; }

            /// <summary> Должность </summary>
            public AppointmentMobileDTO Appointment { get; set; }

            /// <summary> ОШ </summary>
            public OrgUnitMobileDTO OrgUnit { get; set; }

            /// <summary> Срок </summary>
            public DateTime? Deadline { get; set; }

            /// <summary> Название делегирования ответственности </summary>
            public string DelegationTitle { get; set; }

            /// <summary> Текст делегирования ответственности </summary>
            public string DelegationText { get; set; }

            /// <summary> Комментарий </summary>
            public string Comment { get; set; }

            /// <summary> Разрешено ли назначаемым исполнителям брать в работу </summary>
            public bool AllowImplement { get; set; }

            /// <summary> Разрешено ли назначаемым исполнителям делегировать действия от имени ответственного </summary>
            public bool AllowDelegateOnBehalfOfGranter { get; set; }

            /// <summary> Уже является исполнителем </summary>
            public bool? IsAlreadyImplementing { get; set; }
        }
    }
}

using System.Collections.Generic;
using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO.Command.Document
{
    /// <summary> Команда на обновление прав доступа к документу </summary>
    public class UpdateAccessDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary> Сотрудники, обладающие доступом к редактированию документа </summary>
        public List<EmployeeDetailsMobileDTO> EditableAccessors { get; set; }

        /// <summary> Сотрудники, которые добавятся в список допущенных к документу </summary>
        public List<EmployeeDetailsMobileDTO> AddedAccessors { get; set; }

        /// <summary> Сотрудники, которые удалятся из списка допущенных к документу </summary>
        public List<EmployeeDetailsMobileDTO> RemovedAccessors { get; set; }

        /// <summary> Имя команды документа </summary>
        public override string CommandTypeName => "UpdateAccessDocumentCommand";

        /// <summary> Создать команды обновления прав доступа к документу</summary>
        public UpdateAccessDocumentCommandMobileDTO()
        {
            // All three accessor lists start empty, so a command that changes nothing still
            // serializes as three empty arrays rather than nulls.
            EditableAccessors = new List<EmployeeDetailsMobileDTO>();
            // The added and removed lists describe changes to the access list, while
            // EditableAccessors describes edit rights. The same employee can appear in more than
            // one list.
            AddedAccessors = new List<EmployeeDetailsMobileDTO>();
            RemovedAccessors = new List<EmployeeDetailsMobileDTO>();
        }
    }
}

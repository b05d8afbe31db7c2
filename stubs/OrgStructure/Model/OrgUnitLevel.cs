// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
using System.ComponentModel.DataAnnotations;

namespace OrgStructure.Model;

/// <summary>
/// Place of an org unit in the hierarchy; the root of the organisation has level 0 (<see cref="None"/>).
/// The numbered names are aliases the editor code uses: <see cref="one"/> is the top level,
/// <see cref="three"/> a department and <see cref="four"/> a group inside a higher-level unit (aliases
/// carry the same display name, since an aliased value may print as either name).
/// In the organisation file a level is written by name.
/// </summary>
public enum OrgUnitLevel
{
    [Display(Name = "Не задан")]
    None = 0,

    [Display(Name = "Любой")]
    Any,

    [Display(Name = "Высшее руководство")]
    Top,

    [Display(Name = "Среднее звено")]
    Middle,

    [Display(Name = "Предприятие")]
    Enterprise,

    [Display(Name = "Администрация")]
    Administration,

    [Display(Name = "Дочернее общество")]
    Sub,

    [Display(Name = "Блок")]
    Block,

    [Display(Name = "Дирекция")]
    Management,

    [Display(Name = "Подразделение верхнего уровня")]
    HighLevel,

    [Display(Name = "Отдел")]
    Department,

    [Display(Name = "Группа отделов")]
    DepartmentGroup,

    [Display(Name = "Группы подразделений")]
    DivisionGroups,

    [Display(Name = "Группа")]
    GroupLevel,

    [Display(Name = "Высшее руководство")]
    one = Top,

    [Display(Name = "Отдел")]
    three = Department,

    [Display(Name = "Группа")]
    four = GroupLevel
}

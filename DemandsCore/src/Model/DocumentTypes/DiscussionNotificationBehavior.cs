using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// Which discussion messages of a document notify an employee. Default and None push the same
/// messages (personal ones and those for the org unit boss); None also suppresses the external
/// notification. PersonalsAndOrgUnit adds messages to everyone and to the employee's org unit.
/// </summary>
public enum DiscussionNotificationBehavior
{
    [Display(Name = "По умолчанию")] Default,
    [Display(Name = "Только личные")] None,
    [Display(Name = "Личные и для подразделения")] PersonalsAndOrgUnit
}

/*
 * Sets how often a periodic document is created, with a display name for each choice.
 */
using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.Documents;

/// <summary>How often a periodic document is created.</summary>
public enum SchedulePeriod
{
    [Display(Name = "Ежедневно")] Day,
    [Display(Name = "Еженедельно")] Week,
    [Display(Name = "Ежемесячно")] Month,
    /// <summary>
    /// The schedule counts a quarter as three months from the start time.
    /// </summary>
    [Display(Name = "Ежеквартально")] Quarter,
    [Display(Name = "Ежегодно")] Year
}

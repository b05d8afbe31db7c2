using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model;

/// <summary>
/// Security classification of a document. Default means no classification (open information);
/// Open, Regular and NORMAL are other names for the same value. Only classified documents keep
/// access history and per-employee notification settings in storage.
/// </summary>
public enum SecurityClassification
{
    [Display(Name = "Без грифа")] Default = 0,
    Open = Default,
    Regular = Default,
    NORMAL = Default,
    [Display(Name = "ДСП")] Internal = 1,
    [Display(Name = "Конфиденциально")] Confidential = 2,
    [Display(Name = "Секретно")] Secret = 3
}

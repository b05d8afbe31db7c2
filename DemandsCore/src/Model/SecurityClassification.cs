using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model;

/// <summary>
/// Security classification of a document. None means no classification (open information);
/// Default, Open, Regular and NORMAL are other names for the same value. None comes first so that
/// it is the value's name (the mobile DTO's enum takes the value by name). Only classified documents keep
/// access history and per-employee notification settings in storage.
/// </summary>
public enum SecurityClassification
{
    [Display(Name = "Без грифа")] None = 0,
    Default = None,
    Open = Default,
    Regular = Default,
    NORMAL = Default,
    [Display(Name = "ДСП")] Internal = 1,
    [Display(Name = "Конфиденциально")] Confidential = 2,
    [Display(Name = "Секретно")] Secret = 3
}

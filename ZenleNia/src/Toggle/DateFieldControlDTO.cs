/*
 * Date picker control descriptor; DisabledDates holds optional before and after bounds and itself
 * starts null.
 */
namespace ZenleNia.Toggle;

public class DateFieldControlDTO : ControlDTO, IDateFieldOptions {
    public string Label { get; set; }
    public string Placeholder { get ; set ; }
    public DisabledDates DisabledDates { get; set; }
}

public class DisabledDates {
    public DateTime? Before { get; set; }
    public DateTime? After { get; set; }
}

/*
 * Options shared by date controls: label, placeholder and disabled date bounds.
 */
namespace ZenleNia.Toggle;

public interface IDateFieldOptions {
    string Label { get; set; }
    string Placeholder { get; set; }
    DisabledDates DisabledDates { get; set; }
}

/*
 * Options for numeric controls: a label and a placeholder.
 */
namespace ZenleNia.Toggle;

public interface INumericFieldOptions {
    string Label { get; set; }
    string Placeholder { get; set; }
}

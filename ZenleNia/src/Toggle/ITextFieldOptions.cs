/*
 * Options for text controls: a label and a placeholder.
 */
namespace ZenleNia.Toggle;

public interface ITextFieldOptions {
    string Label { get; set; }
    string Placeholder { get; set; }
}

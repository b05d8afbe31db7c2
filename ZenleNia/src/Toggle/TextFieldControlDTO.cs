/*
 * Text input control with a label, a placeholder and an optional message.
 */
namespace ZenleNia.Toggle;


public class TextFieldControlDTO : FieldControlDTO, ITextFieldOptions
{
    public string Label { get; set; }
    public string Placeholder { get; set; }
}

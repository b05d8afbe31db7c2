/*
 * Message color choices; Default is the zero value and the property default.
 */
namespace ZenleNia;

public enum FieldControlMessageColor
{
    Default,
    Danger,
    Warning
}

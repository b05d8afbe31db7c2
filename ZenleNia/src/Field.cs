/*
 * Simple holder for a field's type and name strings.
 */
namespace ZenleNia;

public class Field
{
    public string Type { get; set; }
    public string Name { get; set; }
}

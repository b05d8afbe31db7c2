/*
 * Holds the template settings with defaults set in the constructor; the locator reads FolderPath
 * and the engine reads the two highlighting settings.
 */
using Solo.Toolbox.Configurations;
using System.Drawing;

namespace Demands.Printing.WordTemplates;

public class WordTemplatesConfiguration : ICustomConfiguration
{
    public string FolderPath { get; set; }

    public string EmptyFieldDefaultValue { get; set; }

    public TimeSpan TemplateRenderingTimeout { get; set; }

    public bool EnableFieldHighLighting { get; set; }

    public Color FieldHighLightingColor { get; set; }

    /// <summary>
    /// Defaults: orange field highlighting switched on, and a relative WordTemplates folder.
    /// </summary>
    public WordTemplatesConfiguration()
    {
        FolderPath = "WordTemplates";
        EmptyFieldDefaultValue = "<...>";
        TemplateRenderingTimeout = TimeSpan.FromSeconds(7);
        EnableFieldHighLighting = true;
        FieldHighLightingColor = Color.Orange;
    }
}

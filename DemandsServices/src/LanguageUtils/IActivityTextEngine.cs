using Demands.Core.Model.Organization;

namespace Demands.Services.LanguageUtils;

/// <summary>Fills the templates of history, print and notification texts with the people they name.</summary>
public interface IActivityTextEngine
{
    string ProcessPrintTemplate(string template, Employee employee);

    /// <summary>The template with its placeholders replaced by the actors.</summary>
    string Format(string template, params object[] actors);

    /// <summary>As <see cref="Format(string, object[])"/>, as seen by the viewer (himself named "вы").</summary>
    string Format(string template, Employee viewer, params object[] actors);

    /// <summary>The text with its gender endings ("[ending]") set for the gender.</summary>
    string ReplaceEndings(string source, Gender gender);
}

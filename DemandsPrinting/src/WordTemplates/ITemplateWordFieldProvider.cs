/*
 * Contracts that list the fields a named Word template needs for a model.
 */
namespace Demands.Printing.WordTemplates;

public interface ITemplateWordFieldProvider
{
    string TemplateName { get; }
    List<IWordField> Get(Object model);
}
public interface IWordField
{
    string Title { get; }
}

namespace Demands.Core.Model.Documents;

/// <summary>An errand: a document that gives tasks to responsibles, implemented through its implementation slots.</summary>
public class Errand : Document
{
}

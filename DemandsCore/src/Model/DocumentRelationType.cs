namespace Demands.Core.Model;

/// <summary>Kind of a link between two documents. None is a plain link (parent to child).</summary>
public enum DocumentRelationType
{
    None
}

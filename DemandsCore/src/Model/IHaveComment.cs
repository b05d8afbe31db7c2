namespace Demands.Core.Model;

/// <summary>A command (or its form) that carries a user's comment, e.g. for formatting links in it.</summary>
public interface IHaveComment
{
    string Comment { get; set; }
}

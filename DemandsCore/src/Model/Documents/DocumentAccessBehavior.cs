namespace Demands.Core.Model.Documents;

/// <summary>Whether documents made from a blueprint keep the type's default access or get access configured by hand.</summary>
public enum DocumentAccessBehavior
{
    KeepDefault,
    ConfigureAccess
}

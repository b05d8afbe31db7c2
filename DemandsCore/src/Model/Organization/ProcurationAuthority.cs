namespace Demands.Core.Model.Organization;

/// <summary>
/// One power granted by a procuration: its code in the powers classifier and its wording.
/// </summary>
public class ProcurationAuthority
{
    public string Code { get; set; }
    public string Description { get; set; }

    public override string ToString() => $"{Code} {Description}";
}

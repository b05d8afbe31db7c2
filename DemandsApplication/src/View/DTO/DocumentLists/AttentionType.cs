namespace Demands.Application.View.DTO.DocumentLists;

/// <summary>How strongly an icon draws attention.</summary>
public enum AttentionType
{
	None,
	Attention,
	Warning,
	Strike
}

/*
 * Maps a DocumentState to its list icon, adding Warning attention for a rejected state and Strike
 * for revoked and deleted ones. Any state the switch does not name falls back to a plain circle.
 */
using Demands.Core.Model;

namespace Demands.Application.View.DTO.DocumentLists;

/// <summary>The icons of document states in the document lists.</summary>
public static class IconStatusViewDTO
{
	/// <summary>
	/// Revoked and Deleted give the same icon, as do Draft and Editing, and Implementing and
	/// Approved, so the icon alone cannot tell these pairs apart.
	/// </summary>
	public static IconViewDTO DocumentStates(DocumentState state) => state switch
	{
		DocumentState.Implementing => new(StatusIcon.Tick),
		DocumentState.Rejected => new(StatusIcon.Cross, AttentionType.Warning),
		DocumentState.Approving => new(StatusIcon.Watch),
		DocumentState.Implemented => new(StatusIcon.TickInsideCircle),
		DocumentState.Revoked => new(StatusIcon.Cross, AttentionType.Strike),
		DocumentState.Deleted => new(StatusIcon.Cross, AttentionType.Strike),
		DocumentState.RefusedToImplement => new(StatusIcon.Cross),
		DocumentState.Draft => new(StatusIcon.Pencil),
		DocumentState.Editing => new(StatusIcon.Pencil),
		DocumentState.Approved => new(StatusIcon.Tick),
		_ => new(StatusIcon.Circle)
	};
}

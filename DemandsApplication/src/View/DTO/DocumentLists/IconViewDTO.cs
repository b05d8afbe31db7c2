using Demands.Core.Model.Signatures;

namespace Demands.Application.View.DTO.DocumentLists;

/// <summary>An icon by its name (a <see cref="StatusIcon"/>) and how strongly it draws attention.</summary>
public class IconViewDTO : ViewDTO
{
	public IconViewDTO()
	{
	}

	public IconViewDTO(StatusIcon icon, AttentionType attentionType = AttentionType.None)
	{
		Name = icon.ToString();
		AttentionType = attentionType;
	}

	public string Name { get; set; }

	public AttentionType AttentionType { get; set; }

	/// <summary>A document or file was downloaded.</summary>
	public static IconViewDTO Downloaded => new(StatusIcon.Download);

	/// <summary>The implementation was passed on to other implementors.</summary>
	public static IconViewDTO ImplementationDelegated => new(StatusIcon.ArrowRight);

	public static IconViewDTO ImplementationStates(ImplementationState state) => state switch
	{
		ImplementationState.NotStarted => new(StatusIcon.FlagRight),
		ImplementationState.Pending => new(StatusIcon.FlagRight, AttentionType.Attention),
		ImplementationState.Started => new(StatusIcon.Watch),
		ImplementationState.Implemented or ImplementationState.WellImplemented => new(StatusIcon.TickInsideCircle),
		ImplementationState.SubstantiatedNonCompliance => new(StatusIcon.TickInsideCircle, AttentionType.Warning),
		ImplementationState.Refused => new(StatusIcon.Cross, AttentionType.Warning),
		ImplementationState.Revoked => new(StatusIcon.FullTurnLeft, AttentionType.Strike),
		_ => new(StatusIcon.Circle)
	};
}

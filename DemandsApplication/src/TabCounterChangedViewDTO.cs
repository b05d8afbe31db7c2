using Demands.Application.View.DTO.Push;
using Demands.Core.Model.Profiles;

namespace Demands.Application;

/// <summary>
/// Tells the web client of one aggregated profile the new attention counts of its section tabs
/// (tab id → count).
/// </summary>
public class TabCounterChangedViewDTO : PushMessageViewDTO
{
	public TabCounterChangedViewDTO()
	{
		Type = nameof(PushMessageType.TabCounterChanged);
	}

	public TabCounterChangedViewDTO(AggregatedProfile profile) : this()
	{
		AggregatedProfileId = profile.Id;
		ReceiverId = profile.MainProfile?.RealEmployee?.Id ?? Guid.Empty;
	}

	public Guid AggregatedProfileId { get; set; }

	public Dictionary<Guid, int> TabCounters { get; set; } = new();
}

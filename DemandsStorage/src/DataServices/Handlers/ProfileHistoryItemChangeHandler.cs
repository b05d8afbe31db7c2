/*
 * Adds profile history items by mapping and inserting directly, without the preload lookup.
 * Updates and removals keep the base behaviour.
 */
using Demands.Core.Data.DTO;
using Demands.Storage.Model;

namespace Demands.Storage.DataServices.Handlers;

public class ProfileHistoryItemChangeHandler : EntityChangeHandler<ProfileHistoryItemRecord,
	ProfileHistoryItemDataDTO>
{
	protected override void Add(ProfileHistoryItemDataDTO dataDTO, DemandsContext context)
	{
		ProfileHistoryItemRecord record = Map(dataDTO, context);
		context.ProfileHistoryItems.Add(record);
	}
}

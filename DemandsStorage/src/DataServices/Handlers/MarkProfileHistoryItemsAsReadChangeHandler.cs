/*
 * Marks profile history items as read without loading them. For each id a stub record is attached
 * and only IsRead is flagged as modified, so saving writes just that column.
 */
using System;
using System.Linq;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices.Handlers;

public class
	MarkProfileHistoryItemsAsReadChangeHandler : GenericChangeHandler<MarkProfileHistoryItemsAsReadChange>
{
	protected override void Handle(MarkProfileHistoryItemsAsReadChange change, DemandsContext context)
	{
		foreach (Guid profileHistoryItem in change.UnreadProfileHistoryItemsIds.ToList())
		{
			ProfileHistoryItemRecord record = new() { Id = profileHistoryItem, IsRead = true };
			context.ProfileHistoryItems.Attach(record);
			// Stub fields other than Id and IsRead stay at their defaults. Flagging only this
			// property keeps them out of the update.
			context.Entry(record).Property(x => x.IsRead).IsModified = true;
		}
	}
}

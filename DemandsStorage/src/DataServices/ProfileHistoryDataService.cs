/*
 * Queries profile history items for one receiving employee through the no-tracking context, with
 * SQL table hints on every query. Search returns a newest-first page that includes the linked
 * document history item. GetUnreadIds lists unread item ids, optionally for one document, and
 * CountOfUnread counts unread items. Every query that filters on unread items names the filtered
 * receiver index in its hint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;
using Demands.Storage.Model;
using Demands.Storage;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices;

internal sealed class ProfileHistoryDataService : EFDataService, IProfileHistoryDataService
{
	public async Task<List<ProfileHistoryItemDataDTO>> Search(Guid employeeId, bool unreadOnly, int? skip = null,
		int? count = null, CancellationToken ct = default)
	{
		// Unread searches force the filtered receiver index by name. Other searches only add
		// nolock.
		IQueryable<ProfileHistoryItemRecord> query = unreadOnly
			? Context.ProfileHistoryItems.WithHint($@"nolock, INDEX (IX_ProfileHistoryItemRecords_{nameof(ProfileHistoryItemRecord.ReceiverEmployeeId)}_Filtered)")
			: Context.ProfileHistoryItems.WithHint($@"nolock");
		query = query.Where(x => x.ReceiverEmployeeId == employeeId);
		if (unreadOnly)
		{
			query = query.Where(x => x.IsRead == false);
		}

		// Ordering comes before Skip and Take, so pages follow date order. For example, skip 20
		// with count 10 returns the 21st to 30th newest items.
		query = query.OrderByDescending(x => x.Date).AsQueryable();
		if (skip.HasValue)
		{
			query = query.Skip(skip.Value);
		}

		if (count.HasValue)
		{
			query = query.Take(count.Value);
		}
		query = query.Include(x => x.DocumentHistoryItem);
		// The include runs as a separate query, and the mapping to DTOs runs in memory after
		// loading.
		return (await query.AsSplitQuery().ToListAsync(ct)).Select(Mapper.Map<ProfileHistoryItemDataDTO>).ToList();
	}

	public async Task<List<Guid>> GetUnreadIds(Guid receiverEmployeeId, Guid? documentId = null)
	{
		var query = Context.ProfileHistoryItems.WithHint($@"nolock, INDEX (IX_ProfileHistoryItemRecords_{nameof(ProfileHistoryItemRecord.ReceiverEmployeeId)}_Filtered)")
			.Where(x => receiverEmployeeId == x.ReceiverEmployeeId)
			.Where(x => x.IsRead == false);
		if (documentId.HasValue)
		{
			// Without a document id, unread items across all documents are returned.
			query = query.Where(x => x.DocumentId == documentId.Value);
		}

		return await query.Select(x => x.Id).ToListAsync();
	}

	public async Task<int> CountOfUnread(Guid employeeId)
	{
		return await Context.ProfileHistoryItems.WithHint($@"nolock, INDEX (IX_ProfileHistoryItemRecords_{nameof(ProfileHistoryItemRecord.ReceiverEmployeeId)}_Filtered)")
			.Where(x => x.ReceiverEmployeeId == employeeId).Where(x => x.IsRead == false).CountAsync();
	}

	public ProfileHistoryDataService(NoTrackingDemandsContext context) : base(context)
	{
	}
}

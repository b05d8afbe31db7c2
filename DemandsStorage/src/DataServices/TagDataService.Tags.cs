using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;
using AutoMapper.QueryableExtensions;
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices;

/// <summary>
/// ITagDataService over the Tags table (TagRecord: Text, HolderId,
/// HolderType, DocumentId), which is what this program stores tags in (TagDataService.cs queries a
/// schema this program does not have and stays out of the build). A tag is visible to a holder
/// scope when it has no holder or its holder is in the scope; a null scope sees every tag.
/// </summary>
internal sealed class TagDataService : EFDataService, ITagDataService
{
	public async Task<TagDataDTO> Get(Guid id)
	{
		return await Context.Tags.WithHint("nolock").ProjectTo<TagDataDTO>(Mapper.Config)
			.SingleOrDefaultAsync(x => x.Id == id);
	}

	public async Task<List<TagDataDTO>> GetByDocument(Guid documentId, IEnumerable<Guid> holderScope = null)
	{
		return await Visible(Context.Tags.WithHint("nolock").Where(x => x.DocumentId == documentId), holderScope)
			.OrderBy(x => x.Text)
			.ProjectTo<TagDataDTO>(Mapper.Config)
			.ToListAsync();
	}

	/// <summary>
	/// Case of the term match follows the database collation; excludeValues becomes a SQL IN list.
	/// </summary>
	public async Task<List<string>> Search(string term, IEnumerable<Guid> holderScope,
		IEnumerable<string> excludeValues, int skip, int count, CancellationToken ct)
	{
		var excluded = (excludeValues ?? Enumerable.Empty<string>()).ToList();
		var tags = Visible(Context.Tags.WithHint("nolock"), holderScope).Select(x => x.Text).Where(x => x != null);
		if (!string.IsNullOrEmpty(term))
			tags = tags.Where(x => x.Contains(term));
		return await tags
			.Where(x => !excluded.Contains(x))
			.Distinct()
			.OrderBy(x => x)
			.Skip(skip)
			.Take(count)
			.ToListAsync(ct);
	}

	private static IQueryable<TagRecord> Visible(IQueryable<TagRecord> tags, IEnumerable<Guid> holderScope)
	{
		if (holderScope == null)
			return tags;
		var holders = holderScope.Cast<Guid?>().ToList();
		return tags.Where(x => x.HolderId == null || holders.Contains(x.HolderId));
	}

	public TagDataService(NoTrackingDemandsContext context) : base(context)
	{
	}
}

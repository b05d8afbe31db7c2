/*
 * Reads tags, stored as documents linked through relations whose child template is the tag
 * template. Get projects one tag by Id with ProjectTo. GetByDocument and Search follow those
 * relations to current journal entries, then to documents filtered by holder scope, and read their
 * string value attributes. GetByDocument limits this to one parent document. Search matches a term
 * across all tags, excludes given values and pages the sorted result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Demands.Storage.Model;
using Demands.Storage;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices;

internal sealed class TagDataService : EFDataService, ITagDataService
{
	public async Task<TagDataDTO> Get(Guid id)
	{
		// SingleOrDefaultAsync returns null when no tag matches and throws when several share the
		// Id.
		return await Context.Tags.WithHint($"nolock").ProjectTo<TagDataDTO>(Mapper.Config)
			.SingleOrDefaultAsync(x => x.Id == id);
	}

	public async Task<List<TagDataDTO>> GetByDocument(Guid documentId,
		IEnumerable<Guid> holderScope = null)
	{
		// Distinct applies to value and order together, so one value stored with two orders
		// appears twice.
		return (await Context.DocumentRelations.WithHint($"nolock")
				.Where(x => documentId == x.ParentId && x.ChildTemplateId == TemplateRecord.Constants.Tag)
				.Join(Context.Journals.WithHint($"nolock"), x => x.ChildId, x => x.DocumentId).Where(x => x.IsCurrent)
				.Select(x => x.DocumentId)
				.Join(Context.Documents.WithHint($"nolock"), x => x, x => x.Id, (i, document) => document)
				.WithAccessRestrictions(holderScope)
				.SelectMany(x => x.Attributes.Where(a => a.TemplateAttributeId == TemplateRecord.Attributes.StringValue)
					.Select(a => new
					{
						Value = a.StringValue,
						Order = a.IntegerValue
					}))
				.Distinct()
				.OrderBy(x => x.Order)
				.ThenBy(x => x.Value)
				.Select(x => (TagDataDTO)new()
				{
					// Ids are generated per call, so two calls for the same document return equal
					// values with different Ids.
					Id = Guid.NewGuid(),
					Value = x.Value
				})
				.ToListAsync())
			.ToList();
	}

	public async Task<List<string>> Search(string term, IEnumerable<Guid> holderScope,
		IEnumerable<string> excludeValues, int skip, int count, CancellationToken ct)
	{
		// Paging follows the alphabetical order, so skip 10 with count 10 returns the 11th to 20th
		// matching values.
		return await Context.DocumentRelations.WithHint($"nolock")
			.Where(x => x.ChildTemplateId == TemplateRecord.Constants.Tag)
			.Join(Context.Journals.WithHint($"nolock"), x => x.ChildId, x => x.DocumentId)
			.Where(x => x.IsCurrent)
			.Select(x => x.DocumentId)
			.Join(Context.Documents.WithHint($"nolock"), x => x, x => x.Id, (_, document) => document)
			.WithAccessRestrictions(holderScope)
			.SelectMany(x => x.Attributes.Where(a => a.TemplateAttributeId == TemplateRecord.Attributes.StringValue)
				.Select(a => a.StringValue))
			.Where(x => x != null && x.Contains(term) && !excludeValues.Contains(x))
			.Distinct()
			.OrderBy(x => x)
			.Skip(skip)
			.Take(count)
			.ToListAsync(ct);
	}

	public TagDataService(NoTrackingDemandsContext context) : base(context)
	{
	}
}

/*
 * Suggests tags by handing the search to TagStorage, passing the term, the holders from
 * UserService, the tags to exclude, an offset of zero and Count as the limit. Each returned string
 * becomes a Tag whose text is also the item title. Term filtering is done by the storage search,
 * so ApplyTerm passes items through, and ApplyOrder sorts by RelevanceScore. InitializeAsync
 * switches the operation profile only when ProfileId is set.
 */
using System;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Services.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace Demands.Application.Autocompletes
{
    public class TagAutocompleteQuery : AutocompleteQuery<Tag>
    {
        public List<string>? TagsToRemove { get; set; }

        public Guid ProfileId { get; set; }
        protected override IOrderedEnumerable<AutocompleteItem<Tag>> ApplyOrder(
            IEnumerable<AutocompleteItem<Tag>> query)
        {
            return query.OrderBy(x => x.RelevanceScore);
        }

        protected override IEnumerable<AutocompleteItem<Tag>> ApplyTerm(IEnumerable<AutocompleteItem<Tag>> query)
        {
            // The term was already applied by TagStorage.Search, so the items are not filtered
            // again here.
            return query;
        }

        protected override object? Convert(Tag entity)
        {
            // Converts each tag to its plain text.
            return entity.Text;
        }

        protected override async Task<List<AutocompleteItem<Tag>>> GetSourceItemsAsync(
            CancellationToken ct)
        {
            var tags = await TagStorage.Search(Term, UserService.GetHolders(), TagsToRemove, 0, Count, ct);
            return tags.Select(x => new Tag { Text = x }).Select(x => new AutocompleteItem<Tag>(x) { Title = x.Text })
                .ToList();
        }

        protected override Task InitializeAsync()
        {
            // An empty ProfileId leaves the current operation profile unchanged.
            if(!ProfileId.Equals(System.Guid.Empty))
            {
                User.SetOperationProfile(ProfileId);
            }
            return Task.CompletedTask;
        }

        public TagAutocompleteQuery()
        {
            TagsToRemove = new List<string> ();
            // The term is sent to storage as typed, without romanizing.
            ShouldRomanizeTerm = false;
        }
    }
}

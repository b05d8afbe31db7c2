/*
 * Reads discussion messages from a no-tracking context and turns them into data DTOs. The batch
 * lookup loads receivers, quote and readouts; the single lookup loads only the message row.
 */
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Data.Interfaces;
using Demands.Storage.Model.Discussion;

using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices;

internal sealed class DiscussionDataService
    : EFDataService
      , IDiscussionDataService
{
    public DiscussionDataService( NoTrackingDemandsContext context )
        : base( context ) { }

    public async Task<List<DiscussionMessageDataDTO>> Get(
        IEnumerable<Guid> messagesIds )
    {
        // Duplicate ids collapse to one here.
        var ids = messagesIds.ToHashSet();

        var records = await Context.DiscussionMessages
                                   .WithHint( "nolock" )
                                   .Where( x => ids.Contains( x.Id ) )
                                   .Include( x => x.Receivers )
                                   .Include( x => x.Quote )
                                   .OrderByDescending( x => x.CreateTime )
                                   .ToListAsync();

        // Readouts come from a second query and are matched to messages in memory, so a message
        // with no readouts gets an empty list.
        var readouts = await Context.DiscussionMessageReadouts
                                    .WithHint( "nolock" )
                                    .Where( x => ids.Contains( x.MessageId ) )
                                    .ToListAsync();

        records.ForEach( x =>
                         {
                             x.Readouts = readouts.Where( r => r.MessageId == x.Id ).ToList();
                         } );

        // Results keep the newest-first order from CreateTime.
        return records.Select( x => x.ToDataDTO() ).ToList();
    }

    public async Task<DiscussionMessageDataDTO?> Get(
        Guid messageId )
    {
        // Returns null when no message matches, and throws if more than one does.
        var @do = await Context.DiscussionMessages.WithHint( "nolock" )
                               .SingleOrDefaultAsync( x => x.Id == messageId );

        return @do?.ToDataDTO();
    }
}

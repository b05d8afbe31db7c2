/*
 * Maps a discussion message to its document, its receivers, its read marks and an optional quoted
 * message.
 */
using Demands.Storage.Model;
using Demands.Storage.Model.Discussion;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    /// <summary>
    /// Сообщения в обсуждении документа
    /// </summary>
    internal sealed class DiscussionMessageMapping : IEntityTypeConfiguration<DiscussionMessageRecord>
    {
        public void Configure(EntityTypeBuilder<DiscussionMessageRecord> builder)
        {
            // Document has no back-collection of messages. Every message must point to a document.
            builder.HasOne(x => x.Document)
                .WithMany()
                .HasForeignKey(x => x.DocumentId)
                .IsRequired();
            // The receiver record has no key property of its own, so the foreign key is the shadow
            // column "Message_Id".
            builder.HasMany(x => x.Receivers)
                .WithOne(x => x.Message)
                .HasForeignKey("Message_Id")
                .IsRequired();
            builder.HasMany(x => x.Readouts)
                .WithOne(x => x.Message)
                .HasForeignKey(x => x.MessageId)
                .IsRequired();
            // There is no IsRequired and QuoteId is nullable, so a message may quote nothing. This
            // self-reference points to another message row.
            builder.HasOne(x => x.Quote)
                .WithMany()
                .HasForeignKey(x => x.QuoteId);
        }
    }
}

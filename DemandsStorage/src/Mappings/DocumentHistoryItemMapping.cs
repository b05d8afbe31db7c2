/*
 * Maps a document history entry to its document and to per-profile history rows, limits the
 * command type length and lets the database fill VersionId.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    public class DocumentHistoryItemMapping : IEntityTypeConfiguration<DocumentHistoryItemRecord>
    {
        public void Configure(EntityTypeBuilder<DocumentHistoryItemRecord> builder)
        {
            builder.Property(x => x.CommandType).HasMaxLength(300);

            builder.HasOne(x => x.Document)
                .WithMany(x => x.History)
                .HasForeignKey(x => x.DocumentId);
            // VersionId is generated by the database on insert, so a value set in code before
            // saving is not relied upon.
            builder.Property(x => x.VersionId).ValueGeneratedOnAdd();
            // Each profile history row links back to the entry through DocumentHistoryItemId.
            builder.HasMany(x => x.ProfileHistoryItems)
                .WithOne(x => x.DocumentHistoryItem)
                .HasForeignKey(x => x.DocumentHistoryItemId);
        }
    }
}

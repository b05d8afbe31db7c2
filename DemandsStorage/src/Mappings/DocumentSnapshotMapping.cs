/*
 * Requires the snapshot JSON, the delta diff and the SHA256 value for each document snapshot row.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    public class DocumentSnapshotMapping : IEntityTypeConfiguration<DocumentSnapshotRecord>
    {
        public void Configure(EntityTypeBuilder<DocumentSnapshotRecord> builder)
        {
            builder.Property(x => x.DocumentSnapshotJson).IsRequired();
            builder.Property(x => x.DeltaJsonDiff).IsRequired();
            // The column holds at most 32 characters or bytes, and saving a longer value fails.
            builder.Property(x => x.SHA256).IsRequired().HasMaxLength(32);
        }
    }
}

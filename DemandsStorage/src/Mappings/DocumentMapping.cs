/*
 * Configures the main document table: number length, required JSON body and required one-to-many
 * links to tags, diff snapshots, corrections and command drafts.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    public class DocumentMapping : IEntityTypeConfiguration<DocumentRecord>
    {
        public void Configure(EntityTypeBuilder<DocumentRecord> builder)
        {
            builder.Property(x => x.Number).HasMaxLength(50);
            builder.Property(x => x.DocumentJson).IsRequired();
            // All four child collections use IsRequired, so a child row cannot exist without its
            // document.
            builder.HasMany(x => x.Tags)
                .WithOne(x => x.Document)
                .HasForeignKey(x => x.DocumentId)
                .IsRequired();
            builder.HasMany(x => x.DiffSnapshots)
                .WithOne(x => x.Document)
                .HasForeignKey(x => x.DocumentId)
                .IsRequired();
            builder.HasMany(x => x.Corrections)
                .WithOne(x => x.Document)
                .HasForeignKey(x => x.DocumentId)
                .IsRequired();
            builder.HasMany(x => x.CommandDrafts)
                .WithOne(x => x.Document)
                .HasForeignKey(x => x.DocumentId)
                .IsRequired();
            // Rows inserted without a Versions value get "{}" from the database, so the column is
            // never null.
            builder.Property(x => x.Versions).IsRequired().HasDefaultValue("{}");
        }
    }
}

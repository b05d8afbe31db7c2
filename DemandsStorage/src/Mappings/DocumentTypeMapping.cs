/*
 * Limits document type names and categories to 200 characters, and only the name is required.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    public class DocumentTypeMapping : IEntityTypeConfiguration<DocumentTypeRecord>
    {
        public void Configure(EntityTypeBuilder<DocumentTypeRecord> builder)
        {
            builder.Property(x => x.Name).IsRequired().HasMaxLength(200);
            // Category has no IsRequired, so it may be null.
            builder.Property(x => x.Category).HasMaxLength(200);
        }
    }
}

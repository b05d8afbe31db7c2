/*
 * Maps a directed link between two documents, where source and target are both required.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    /// <summary>
    /// Связи документов
    /// </summary>
    internal sealed class DocumentRelationMapping : IEntityTypeConfiguration<DocumentRelationRecord>
    {
        public void Configure(EntityTypeBuilder<DocumentRelationRecord> builder)
        {
            // Both foreign keys point to the document table and have no inverse collection, so
            // relations are reached only from this record.
            builder.HasOne(x => x.Source).WithMany().HasForeignKey(x => x.SourceId).IsRequired();
            builder.HasOne(x => x.Target).WithMany().HasForeignKey(x => x.TargetId).IsRequired();
        }
    }
}

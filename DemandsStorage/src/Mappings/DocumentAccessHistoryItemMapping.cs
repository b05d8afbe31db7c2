/*
 * Indexes document access history rows for lookups by document and time, and by document plus
 * profile and event, and caps attachment names.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    public class DocumentAccessHistoryItemMapping : IEntityTypeConfiguration<DocumentAccessHistoryItemRecord>
    {
        public void Configure(EntityTypeBuilder<DocumentAccessHistoryItemRecord> builder)
        {
            // Serves queries that filter by document and then by time range or order.
            builder.HasIndex(x => new { x.DocumentId, x.Time });

            builder.HasIndex(x =>
                new
                {
                    x.DocumentId, x.ProfileAppointmentId, x.ProfileRealEmployeeId, x.ProfileType, x.Event
                });

            // Names longer than 256 characters are rejected by the column.
            builder.Property(x => x.AttachmentName).HasMaxLength(256);
        }
    }
}

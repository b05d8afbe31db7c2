/*
 * Sets the key for document type configuration rows and requires their JSON value.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    public class DocumentTypeConfigurationMapping : IEntityTypeConfiguration<DocumentTypeConfigurationRecord>
    {
        public void Configure(EntityTypeBuilder<DocumentTypeConfigurationRecord> builder)
        {
            builder.HasKey(x => x.Id);

            // A row without ValueJson cannot be saved.
            builder.Property(x => x.ValueJson).IsRequired();
        }
    }
}

/*
 * Sets length limits on registry rows. Name and both JSON strategy fields are required, and the
 * description is optional.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    internal sealed class RegistryMapping : IEntityTypeConfiguration<RegistryRecord>
    {
        public void Configure(EntityTypeBuilder<RegistryRecord> builder)
        {
            builder.Property(x => x.Name).IsRequired().HasMaxLength(100);
            builder.Property(x => x.Description).IsRequired(false).HasMaxLength(1000);
            // The JSON is capped at 4000 characters, so larger serialised strategies or components
            // cannot be saved.
            builder.Property(x => x.RetroactiveRegistrationStrategyJson).IsRequired().HasMaxLength(4000);
            builder.Property(x => x.NumberComponentsJson).IsRequired().HasMaxLength(4000);
        }
    }
}

/*
 * Stores one JSON settings row per employee, keyed by EmployeeId instead of the inherited Id.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    internal sealed class UserSettingsMapping : IEntityTypeConfiguration<UserSettingsRecord>
    {
        public void Configure(EntityTypeBuilder<UserSettingsRecord> builder)
        {
            builder.HasKey(x => x.EmployeeId);
            // Id is not mapped, so it is never loaded or saved for these rows.
            builder.Ignore(x => x.Id);
            builder.Property(x => x.ValueJson).IsRequired().HasMaxLength(4000);
        }
    }
}

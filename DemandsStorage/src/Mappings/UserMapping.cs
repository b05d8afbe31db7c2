/*
 * Makes password expiration a required column that defaults to true, and lets the last password
 * change time stay null.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    internal class UserMapping : IEntityTypeConfiguration<UserRecord>
    {
        public void Configure(EntityTypeBuilder<UserRecord> builder)
        {
            builder.Property(x => x.PasswordExpirationEnabled)
                .IsRequired()
                .HasDefaultValue(true);

            builder.Property(x => x.LastPasswordChangedTime)
                .IsRequired(false);
        }
    }
}

/*
 * Keys refresh tokens by the token string itself, caps token and JwtId length, and links each
 * token to a user.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    internal sealed class RefreshTokenMapping : IEntityTypeConfiguration<RefreshTokenRecord>
    {
        public void Configure(EntityTypeBuilder<RefreshTokenRecord> builder)
        {
            // The token value is the primary key, so saving the same token twice fails.
            builder.HasKey(x => x.Token);
            builder.Property(x => x.Token).HasMaxLength(150);
            builder.Property(x => x.JwtId).HasMaxLength(150);
            builder.HasOne(x => x.User).WithMany().HasForeignKey(x => x.UserId);
        }
    }
}

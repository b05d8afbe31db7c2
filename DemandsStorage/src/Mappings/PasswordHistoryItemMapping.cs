/*
 * Links each password history row to its user through UserId.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    public class PasswordHistoryItemMapping : IEntityTypeConfiguration<PasswordHistoryItemRecord>
    {
        public void Configure(EntityTypeBuilder<PasswordHistoryItemRecord> builder)
        {
            // The user has no collection of password history rows, so history is queried from this
            // table.
            builder.HasOne(x => x.User).WithMany().HasForeignKey(x => x.UserId);
        }
    }
}

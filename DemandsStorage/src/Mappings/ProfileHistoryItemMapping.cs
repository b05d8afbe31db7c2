/*
 * Marks several profile history columns as nullable, so a row may be saved without a subtitle,
 * JSON, number, org-unit list or type.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    public sealed class ProfileHistoryItemMapping : IEntityTypeConfiguration<ProfileHistoryItemRecord>
    {
        public void Configure(EntityTypeBuilder<ProfileHistoryItemRecord> builder)
        {
            // IsRequired(false) keeps these columns nullable even where the property type would
            // make them required by convention.
            builder.Property(x => x.Subtitle).IsRequired(false);
            builder.Property(x => x.DocumentHistoryItemJson).IsRequired(false);
            builder.Property(x => x.Number).IsRequired(false);
            builder.Property(x => x.ToOrgUnitIdsListJson).IsRequired(false);
            builder.Property(x => x.Type).IsRequired(false);
        }
    }
}

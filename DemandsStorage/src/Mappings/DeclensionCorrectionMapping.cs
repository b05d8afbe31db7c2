/*
 * Configures the key for declension correction rows and makes Nominative and TextType a unique
 * pair.
 */
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    internal class DeclensionCorrectionMapping : IEntityTypeConfiguration<DeclensionCorrectionRecord>
    {
        public void Configure(EntityTypeBuilder<DeclensionCorrectionRecord> builder)
        {
            builder.HasKey(x => x.Id);

            // Inserting a second row with the same Nominative and TextType violates this index.
            builder.HasIndex(x => new { x.Nominative, PhraseType = x.TextType }).IsUnique();
        }
    }
}

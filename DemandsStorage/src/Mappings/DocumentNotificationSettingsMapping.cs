/*
 * Links per-user discussion notification settings to a required document, with no collection on
 * the document side.
 */
using Demands.Storage.Model;
using Demands.Storage.Model.Discussion;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Demands.Storage.Mappings
{
    /// <summary>
    /// Настройки оповещений обсуждения документа для пользователей
    /// </summary>
    public class DocumentNotificationSettingsMapping : IEntityTypeConfiguration<DocumentNotificationSettingsRecord>
    {
        public void Configure(EntityTypeBuilder<DocumentNotificationSettingsRecord> builder)
        {
            // EmployeeId is a plain column here, with no relationship to a user or employee table.
            builder.HasOne(x => x.Document)
                .WithMany()
                .HasForeignKey(x => x.DocumentId)
                .IsRequired();
        }
    }
}

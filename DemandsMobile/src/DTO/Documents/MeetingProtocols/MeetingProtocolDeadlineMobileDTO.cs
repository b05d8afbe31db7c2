/*
 * Formats a meeting protocol task deadline for display according to its type.
 */
using Demands.Mobile.Extensions;
using System;
namespace Demands.Mobile.DTO.Documents.MeetingProtocols
{
    public class MeetingProtocolDeadlineMobileDTO : MobileDTO
    {
        public MeetingProtocolTaskDeadlineType? Type { get; set; }
        public DateTime? Date { get; set; }
        public int? PostponementCount { get; set; }

        public override string ToString()
        {
            // A null Type, or any value not listed, yields an empty string; OnTime yields null
            // when Date is null.
            return Type switch
            {
                MeetingProtocolTaskDeadlineType.OnTime => Date?.ToString("dd.MM.yyyy"),
                MeetingProtocolTaskDeadlineType.Postponed => GetPostponedDeadline(),
                MeetingProtocolTaskDeadlineType.Suspended => "Приостановлено",
                _ => string.Empty,
            };
        }

        private string GetPostponedDeadline()
        {
            string date = Date?.ToString("dd.MM.yyyy");
            // A null or zero count leaves only the date. For a count of 2, a second line in
            // parentheses holds ToQuantity's result for 2 with the three given word forms.
            string dateInfo = PostponementCount is null or 0
                ? null
                : $"(Перенос срока {PostponementCount.Value.ToQuantity("раз", "раза", "раз")})";
                
            return dateInfo != null
                ? $"{date}\n{dateInfo}"
                : date;
        }
    }
}

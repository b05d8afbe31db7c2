/*
 * Holds the data for a notification template: title, text, link, urgency flag and badges, each
 * with text and an attention flag.
 */
using System.Collections.Generic;

namespace Demands.Services.Templates;

public class NotificationTemplate : Template
{
    public string Title { get; set; }
    public string Text { get; set; }
    public string Url { get; set; }
    public IReadOnlyCollection<Badge> Badges { get; set; } = [];
    public bool IsUrgent { get; set; }
    
    public class Badge
    {
        public string Text { get; set; }
        public bool Attention { get; set; }
    }
}

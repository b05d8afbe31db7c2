namespace Cyriren.Integration.Notifications;

/// <summary>
/// Значок уведомлений, визуально кодирует информацию о документах, фактах и так далее.
/// </summary>
public class NotificationBadge
{
    /// <summary>
    /// Значок требует внимание (выделяется другим цветом и пунктиром), например, дата запроса после обнаружения ошибки.
    /// </summary>
    public bool Attention { get; set; }

    /// <summary>
    /// Текст значка
    /// </summary>
    public string Text { get; set; } = default!;
}

namespace Demands.Core.Model;

/// <summary>What a scratch (a handwritten mark) is drawn on.</summary>
public enum ScratchTarget
{
    /// <summary>On a page of an attachment.</summary>
    Attachment,
    /// <summary>On the resolution sheet; the attachment then holds the rendered resolution.</summary>
    Resolution
}

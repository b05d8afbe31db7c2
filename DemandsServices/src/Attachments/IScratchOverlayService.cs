namespace Demands.Services.Attachments;

/// <summary>Draws a stored scratch (handwritten marks) over the pages of a PDF.</summary>
public interface IScratchOverlayService
{
    /// <param name="scratchFile">The stored scratch file.</param>
    /// <param name="targetFile">The PDF to draw on.</param>
    Task<Stream> OverlayScratch(byte[] scratchFile, byte[] targetFile);
}

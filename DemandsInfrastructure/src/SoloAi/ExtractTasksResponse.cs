/*
 * Request and response shapes for extracting tasks from text. The request carries only the source
 * text. The response holds the extracted tasks, each with an optional annotation, text and
 * deadline, plus a list of responsible parties given as person, department and staff position
 * strings.
 */
using Demands.Core.Model.Organization;

namespace Demands.Infrastructure.SoloAi;

internal sealed class ExtractTasksRequest
{
    public ExtractTasksRequest(string text)
    {
        Text = text;
    }

    public string Text { get; set; }
}

public class ExtractTasksResponse
{
    public ExtractedTask[] Tasks { get; init; } = [];

    public class ExtractedTask
    {
        public string? Annotation { get; init; }

        public string? Text { get; init; }

        public DateTime? Deadline { get; init; }

        public TaskResponsible[] Responsible { get; init; } = [];
    }

    public class TaskResponsible
    {
        public string? Person { get; set; }

        public string? Department { get; set; }

        public string? StaffPosition { get; set; }
    }

    /// <summary>
    /// A shared instance whose Tasks array is empty. The initializers mean a new response never has
    /// a null Tasks array, and a task never has a null Responsible array.
    /// </summary>
    internal static readonly ExtractTasksResponse Failed = new();
}

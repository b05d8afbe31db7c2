using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>A channel users' messages to support go through.</summary>
public interface IFeedbackService
{
    /// <summary>Name of the channel, unique among them.</summary>
    string Name { get; }

    Task SendAsync(Employee employee, string message, DateTime time);
}

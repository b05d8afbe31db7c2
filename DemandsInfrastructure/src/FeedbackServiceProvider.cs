/*
 * Indexes every registered IFeedbackService by its Name, so callers can list them all or pick one
 * by name.
 */
using Demands.Core.Configurations;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Infrastructure;

public class FeedbackServiceProvider : IFeedbackServiceProvider
{
    private readonly Dictionary<string, IFeedbackService> _feedbackServiceByName;

    public FeedbackServiceProvider(IEnumerable<IFeedbackService> feedbackServices)
    {
        // ToDictionary throws ArgumentException if two services share a Name, so construction
        // fails on duplicates.
        _feedbackServiceByName = feedbackServices.ToDictionary(x => x.Name);
    }

    public IReadOnlyCollection<IFeedbackService> GetAll()
    {
        return _feedbackServiceByName.Values;
    }

    public IFeedbackService Get(string name)
    {
        // An unknown name throws KeyNotFoundException rather than returning null.
        return _feedbackServiceByName[name];
    }
}

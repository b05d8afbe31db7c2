/*
 * Registry of feedback services that returns all of them or one looked up by name.
 */
using System.Collections.Generic;

namespace Demands.Services;

public interface IFeedbackServiceProvider
{
    IReadOnlyCollection<IFeedbackService> GetAll();
    IFeedbackService Get(string name);
}

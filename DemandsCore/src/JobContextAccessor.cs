namespace Demands.Core;

/// <summary>
/// Gives the job context of the current asynchronous flow, the way IHttpContextAccessor gives the request.
/// One instance is shared; each job sees only the context set in its own flow.
/// </summary>
public class JobContextAccessor
{
    private static readonly AsyncLocal<JobContextHolder> Current = new();

    public JobContext JobContext
    {
        get => Current.Value?.Context;
        set
        {
            // The old holder is emptied so flows that copied it stop seeing a finished job.
            var holder = Current.Value;
            if (holder != null)
                holder.Context = null;

            if (value != null)
                Current.Value = new JobContextHolder { Context = value };
        }
    }

    private sealed class JobContextHolder
    {
        public JobContext Context;
    }
}

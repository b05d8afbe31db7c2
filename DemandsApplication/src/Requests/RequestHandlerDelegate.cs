namespace Demands.Application.Requests;

/// <summary>The rest of a request's run (the next pipeline or the handler itself).</summary>
public delegate Task<TResult> RequestHandlerDelegate<TResult>();

/*
 * Contract that reads a list of document implementors out of free text, asynchronously and with
 * cancellation.
 */
using Demands.Core.Model;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Services.SoloAi;

public interface IImplementationExtractor
{
    Task<List<DocumentImplementor>> Extract(string text, CancellationToken ct);
}

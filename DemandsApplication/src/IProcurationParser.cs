/*
 * Parses a stream into a read-only collection of Procuration records.
 */
using System.Collections.Generic;
using System.IO;
using Demands.Core.Model.Organization;

namespace Demands.Application
{
    public interface IProcurationParser
    {
        IReadOnlyCollection<Procuration> Parse(Stream stream);
    }
}

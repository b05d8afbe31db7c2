/*
 * Abstract subtype of DemandsContext that only forwards its options to the base constructor.
 */
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage
{
    public abstract class NoTrackingDemandsContext : DemandsContext
    {
        public NoTrackingDemandsContext(DbContextOptions options) : base(options)
        {
        }
    }

}

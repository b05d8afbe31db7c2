/*
 * Base for handlers whose work is synchronous. HandleAsync calls the overridable Handle and
 * returns an already completed task, so a subclass only needs to override Handle.
 */
using System.Threading.Tasks;
using Demands.Core;
using Demands.Core.Model;

namespace Demands.Services.Events.Domain
{
    public abstract class GenericEventHandler<T> : IHandles<T> where T : IDomainEvent
    {
        /// <summary>
        /// Fetched again from the user service on every access rather than cached.
        /// </summary>
        protected User User => Service<IUserService>.GetInstance().User;

        public virtual Task HandleAsync(T e)
        {
            Handle(e);
            return Task.CompletedTask;
        }

        public virtual void Handle(T e)
        {
        }
    }
}

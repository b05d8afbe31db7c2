/*
 * Contract for change handlers: test whether a change applies, stage it in a DemandsContext, then
 * run post-save work.
 */
using System.Threading.Tasks;
using Demands.Core.Data.DTO.Changes;

namespace Demands.Storage.DataServices.Handlers
{
    public interface IChangeHandler
    {
        bool CanHandle(IChange change);
        Task Handle(IChange change, DemandsContext context);
        Task AfterSave(IChange change);
    }
}

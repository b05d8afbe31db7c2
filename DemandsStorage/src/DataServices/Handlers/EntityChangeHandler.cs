/*
 * Routes change objects to handlers that write them into a DemandsContext. GenericChangeHandler
 * checks the change type in CanHandle, casts it in Handle and AfterSave, and forwards it to
 * overridable hooks. EntityChangeHandler splits an entity change by its type into Add, Update or
 * Remove. Each one first looks up the stored record by Id, then maps the DTO with AutoMapper and
 * passes the context along.
 */
using System.Threading.Tasks;
using AutoMapper;
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Storage.Model;

namespace Demands.Storage.DataServices.Handlers;

public class EntityChangeHandler<TRecord, TDataDTO> : GenericChangeHandler<EntityChange<TDataDTO>>
	where TRecord : Record, new() where TDataDTO : EntityDataDTO
{
	protected override void Handle(EntityChange<TDataDTO> change, DemandsContext context)
	{
		TDataDTO dataDTO = change.DataDTO;
		// A change type not listed here is ignored without error.
		switch (change.Type)
		{
			case ChangeType.Add:
				Add(dataDTO, context);
				break;
			case ChangeType.Update:
				Update(dataDTO, context);
				break;
			case ChangeType.Remove:
				Remove(dataDTO, context);
				break;
		}
	}

	protected virtual void Add(TDataDTO dataDTO, DemandsContext context)
	{
		// The lookup loads an existing record into the context. Its return value is not used here.
		Preload(dataDTO, context);
		TRecord record = Map(dataDTO, context);
		context.Set<TRecord>().Add(record);
	}

	protected virtual void Remove(TDataDTO dataDTO, DemandsContext context)
	{
		Preload(dataDTO, context);
		TRecord record = Map(dataDTO, context);
		context.Set<TRecord>().Remove(record);
	}

	protected virtual void Update(TDataDTO dataDTO, DemandsContext context)
	{
		Preload(dataDTO, context);
		// The mapped result is discarded and nothing is added to the set. Any change to stored
		// data must therefore happen inside the mapping that receives the context.
		_ = Map(dataDTO, context);
	}

	protected virtual TRecord Preload(TDataDTO dataDTO, DemandsContext context)
	{
		return context.Set<TRecord>().Find(dataDTO.Id);
	}

	protected TRecord Map(TDataDTO dataDTO, DemandsContext context)
	{
		// The context travels in the mapping options under the key "Context", for mapping
		// configuration that needs it.
		return Mapper.Map<TRecord>(dataDTO, options => options.Items["Context"] = context);
	}
}

public abstract class GenericChangeHandler<TChange> : IChangeHandler
{
	public bool CanHandle(IChange change)
	{
		return change is TChange;
	}

	public async Task Handle(IChange change, DemandsContext context)
	{
		// The cast throws InvalidCastException for any other change type, so CanHandle must be
		// checked first.
		await HandleAsync((TChange)change, context);
	}

	protected virtual void Handle(TChange change, DemandsContext context)
	{
	}

	protected virtual Task HandleAsync(TChange change, DemandsContext context)
	{
		// The synchronous hook runs inline and a completed task is returned, so a subclass can
		// override either Handle or HandleAsync.
		Handle(change, context);
		return TaskEx.Success;
	}

	public Task AfterSave(IChange change)
	{
		AfterSave((TChange)change);
		return TaskEx.Success;
	}

	protected virtual void AfterSave(TChange change)
	{
	}
}

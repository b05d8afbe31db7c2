/*
 * Applies a batch of changes to the database inside one ambient transaction, then runs each
 * change's post-save step. Each change goes to the one injected handler whose CanHandle accepts
 * it. Every handler writes through the shared context, which is saved once before the scope
 * completes. AfterSave runs after the scope is disposed, outside the transaction. If it fails, the
 * data is already committed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Interfaces;
using Demands.Storage.DataServices.Handlers;

namespace Demands.Storage.DataServices
{
    public class ChangeDataService : IChangeDataService
    {
        private readonly DemandsContext  _context;
        private readonly IEnumerable<IChangeHandler> _changeHandlers;
        private readonly TransactionOptions _transactionOptions;

        public ChangeDataService(DemandsContext context, IEnumerable<IChangeHandler> changeHandlers)
        {
            _context = context;
            _changeHandlers = changeHandlers;
            // A scope that runs longer than five minutes is aborted and rolled back.
            _transactionOptions = new TransactionOptions { Timeout = TimeSpan.FromMinutes(5) };
        }

        public async Task Save(ChangeList changes, SaveIsolationLevel isolationLevel = SaveIsolationLevel.Serializable)
        {
            // TransactionOptions is a struct, so the isolation level is set on a copy and the
            // shared field keeps no per-call state.
            var transactionOptions = _transactionOptions;
            // Default maps to ReadCommitted. Any undefined enum value throws here, before a
            // transaction is opened.
            transactionOptions.IsolationLevel = isolationLevel switch
            {
                SaveIsolationLevel.Default => IsolationLevel.ReadCommitted,
                SaveIsolationLevel.Serializable => IsolationLevel.Serializable,
                _ => throw new ArgumentOutOfRangeException(nameof(isolationLevel))
            };

            // Required joins an outer ambient transaction if there is one. Enabled lets the
            // transaction flow across the awaits below.
            using (var scope = new TransactionScope(
                TransactionScopeOption.Required,
                transactionOptions,
                TransactionScopeAsyncFlowOption.Enabled))
            {
                await ApplyChanges(changes);
                // Сохраняем изменения на уровне EF
                await _context.SaveChangesAsync();
                // Without Complete, disposing the scope rolls back everything, including
                // SaveChangesAsync.
                scope.Complete();
            }

            await AfterSaveChanges(changes);
        }

        /// <summary>
        /// Сохранение всех изменений в БД
        /// </summary>
        private async Task ApplyChanges(ChangeList changes)
        {
            foreach (var change in changes)
            {
                // SingleOrDefault throws if two handlers accept the same change, so handlers must
                // not overlap.
                var handler = _changeHandlers.SingleOrDefault(x => x.CanHandle(change));
                if (handler == null)
                    throw new InvalidOperationException($"Не зарегистрирован обработчик для {change.GetType().Name}");

                await handler.Handle(change, _context);
            }
        }

        private async Task AfterSaveChanges(ChangeList changes)
        {
            // The handler lookup is repeated for each change. Single throws if no handler or more
            // than one handler matches.
            foreach (var change in changes) await _changeHandlers.Single(x => x.CanHandle(change)).AfterSave(change);
        }
    }
}

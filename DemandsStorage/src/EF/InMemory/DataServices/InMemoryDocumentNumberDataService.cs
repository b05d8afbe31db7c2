using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Demands.Core.Data.Interfaces;
using Demands.Storage.DataServices;

namespace Demands.Storage.EF.InMemory.DataServices
{
    internal sealed class InMemoryDocumentNumberDataService : EFDataService, IDocumentNumberDataService
    {
        public InMemoryDocumentNumberDataService(NoTrackingDemandsContext context) : base(context)
        {
        }

        /// <summary>
        /// Numbers start at 1 for each prefix and go up by one for each call. This is atomic
        /// without the lock because the dictionary is concurrent.
        /// </summary>
        public int ReserveNumber(string prefix)
        {
            return ReservedNumbers.AddOrUpdate(prefix, 1, (_, value) => value + 1);
        }

        /// <summary>
        /// The call returns null when no number can be given for the date without running into a
        /// later date of the same context.
        /// </summary>
        public int? ReserveRegistrationNumber(string context, DateTime date, int skipCount = 0)
        {
            // All reservation reads and writes happen under one process-wide lock, because the
            // plain dictionary is not thread-safe.
            ReservationLock.Wait();

            try
            {
                var key = new ReservationKey(context, date);

                // check if there is a reservation for a date after the date
                // this means that we are inserting a document into the archive, where some documents are
                // already present. If some registration numbers were skipped before, we add it to the new registration number
                var (_, dateBefore) = ReservedRegistrations.LastOrDefault(x => x.Key.Context == context && date > x.Key.Date);
                // The dictionary is not sorted, so "first" and "last" follow insertion order, not
                // date order.
                var (_, dateAfter) = ReservedRegistrations.FirstOrDefault(x => x.Key.Context == context && date < x.Key.Date);
                // When an earlier date for this context already has a reservation and no later
                // date does, a positive skip count raises its ceiling to the current value plus
                // the skip.
                if (dateBefore is not null && skipCount > 0 && dateAfter is null)
                {
                    dateBefore.MaxValue = dateBefore.Value + skipCount;
                }

                ReservedRegistrations.TryGetValue(key, out var reservation);
                if (reservation is null)
                {
                    // A context that already holds a later date cannot open a new earlier date;
                    // null tells the caller to pick another date.
                    if(dateAfter is not null)                         // There is an reservation for a date after the date
                    {
                        return null;                    // Return null. Will force recalculate date.
                    }
                    var newReservation = new Reservation();
                    ReservedRegistrations[key] = newReservation;
                    newReservation.Key = key;
                    // A new date at the end of the archive continues from the previous date's
                    // value; for example, an earlier value of 7 gives 8. Otherwise the number
                    // starts at 0.
                    if (dateBefore is not null && dateAfter is null)
                    {
                        newReservation.Value = dateBefore.Value + 1;
                    }
                    return newReservation.Value;
                }

                // With later dates present, a date may only use numbers up to its ceiling; if the
                // value is 5 and the ceiling is 5, the result is null.
                if (dateAfter is not null && reservation.Value + 1 > reservation.MaxValue)
                {       
                    return null;
                }

                if (dateAfter is null)
                {
                    // increase max value, only if there is no reservation after the date. This means that we are at the end of the archive, 
                    reservation.MaxValue++;
                }
                // The value goes up by one on every successful call, so repeated calls for the
                // same key return 1, 2, 3 and so on.
                reservation.Value++;
                return reservation.Value;
            }
            finally
            {
                ReservationLock.Release();
            }
        }

        /// <summary>
        /// These are static, so the numbers are shared across every scope and instance and last as
        /// long as the process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, int> ReservedNumbers = new ConcurrentDictionary<string, int>();
        private static readonly Dictionary<ReservationKey, Reservation> ReservedRegistrations = new Dictionary<ReservationKey, Reservation>();
        private static readonly SemaphoreSlim ReservationLock = new SemaphoreSlim(1, 1);

        private record ReservationKey(string Context, DateTime Date);

        /// <summary>
        /// This read takes the same lock as the writers.
        /// </summary>
        public int? GetLastRegistrationNumber(string context, DateTime date)
        {
            var key = new ReservationKey(context, date);

            ReservationLock.Wait();
            try
            {
                ReservedRegistrations.TryGetValue(key, out var reservation);

                return reservation is null ? null : reservation.Value;
            }
            finally
            {
                ReservationLock.Release();
            }

        }

        /// <summary>
        /// This always returns true. A key it creates starts at value 0 with the given ceiling; for
        /// an existing key only the ceiling changes.
        /// </summary>
        public bool TrySetNumberByContext(string context, DateTime date, int newMaxValue)
        {
            ReservationLock.Wait();
            try
            {
                var key = new ReservationKey(context, date);
                ReservedRegistrations.TryGetValue(key, out var reservation);
                if (reservation is null)
                {
                    ReservedRegistrations[key] = new Reservation
                    {
                        Value = 0,
                        MaxValue = newMaxValue,
                        Key = key
                    };
                    return true;
                }
                reservation.MaxValue = newMaxValue;
                return true;
            }
            finally
            {
                ReservationLock.Release();
            }
        }

        /// <summary>
        /// Value is the last number handed out for the key; MaxValue is the highest number allowed
        /// while later dates exist.
        /// </summary>
        private class Reservation
        {
            public ReservationKey Key { get; set; }
            public int Value { get; set; }
            public int MaxValue { get; set; }
        }
    }
}

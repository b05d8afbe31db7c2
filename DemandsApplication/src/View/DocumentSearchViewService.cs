/*
 * Groups search results, either task list items or documents, into named view groups for display,
 * chosen by a grouping key string. Both ApplyGroupBy overloads switch on the same keys and pass
 * each group to the matching CreateGroup overload, which drops repeats and converts items to view
 * DTOs. Deadline grouping uses GetDeadlineGroupNameAndSortOrder to bucket dates relative to
 * SystemTime.Today. Any unrecognised key, null included, yields one unnamed group holding every
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Common;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.View
{
    public class DocumentSearchViewService : BaseService
    {
        /// <summary>
        /// Name-keyed groups are sorted alphabetically, and two keys with the same display name
        /// stay separate groups. In the deadline branch, items are sorted before grouping, so each
        /// bucket lists tasks by ascending deadline because GroupBy keeps element order. The
        /// buckets are then ordered by SortOrder, which puts the no-deadline bucket (0) first.
        /// </summary>
        public IEnumerable<ListItemGroupViewDTO> ApplyGroupBy(IEnumerable<TaskListItem> items, string group)
            => group switch
            {
                "Responsible" =>
                    items
                        .GroupBy(x => x.Responsible.Employee)
                        .Select(x => CreateGroup(
                            ((IPerson)x.Key).GetFullName(),
                            x))
                        .OrderBy(x => x.Name),

                "OrgUnit" =>
                    items
                        .GroupBy(x => x.Responsible.OperationOrgUnit)
                        .Select(x => CreateGroup(
                            x.Key.DisplayName,
                            x))
                        .OrderBy(x => x.Name),

                "Document" =>
                    items
                        .GroupBy(x => x.DocumentListItem)
                        .Select(x => CreateGroup(
                            x.Key.Number,
                            x))
                        .OrderBy(x => x.Name),

                "Deadline" =>
                    items
                        .OrderByDescending(x => x.Deadline.HasValue)
                        .ThenBy(x => x.Deadline)
                        .GroupBy(x => GetDeadlineGroupNameAndSortOrder(x.Deadline))
                        .Select(x => CreateGroup(
                            x.Key.Name,
                            x,
                            x.Key.SortOrder))
                        .OrderBy(x => x.SortOrder),

                _ => new[] { CreateGroup(null, items) }
            };

        /// <summary>
        /// Each document is paired with each of its tasks, grouped by the task's value and mapped
        /// back to documents, so a document appears in every group one of its tasks falls into. A
        /// document with no tasks appears in no keyed group, only in the default one.
        /// </summary>
        private IEnumerable<ListItemGroupViewDTO> ApplyGroupBy(IEnumerable<DocumentListItem> items, string group)
            => group switch
            {
                "Responsible" =>
                    items
                        .SelectMany(x => x.Tasks.Select(t => new { Document = x, Task = t }))
                        .GroupBy(x => x.Task.Responsible.Employee)
                        .Select(x => CreateGroup(
                            ((IPerson)x.Key).GetFullName(),
                            x.Select(i => i.Document)))
                        .OrderBy(x => x.Name),

                "OrgUnit" =>
                    items
                        .SelectMany(x => x.Tasks.Select(t => new { Document = x, Task = t }))
                        .GroupBy(x => x.Task.Responsible.OperationOrgUnit)
                        .Select(x => CreateGroup(
                            x.Key.DisplayName,
                            x.Select(i => i.Document)))
                        .OrderBy(x => x.Name),

                "Document" =>
                    items
                        .SelectMany(x => x.Tasks.Select(t => new { Document = x, Task = t }))
                        .GroupBy(x => x.Document)
                        .Select(x => CreateGroup(
                            x.Key.Number,
                            x.Select(i => i.Document)))
                        .OrderBy(x => x.Name),

                "Deadline" =>
                    items
                        .SelectMany(x => x.Tasks.Select(t => new { Document = x, Task = t }))
                        .OrderByDescending(x => x.Task.Deadline.HasValue)
                        .ThenBy(x => x.Task.Deadline)
                        .GroupBy(x => GetDeadlineGroupNameAndSortOrder(x.Task.Deadline))
                        .Select(x => CreateGroup(
                            x.Key.Name,
                            x.Select(i => i.Document),
                            x.Key.SortOrder))
                        .OrderBy(x => x.SortOrder),

                _ => new[] { CreateGroup(null, items) }
            };

        private static (string Name, long SortOrder) GetDeadlineGroupNameAndSortOrder(DateTime? deadline)
        {
            // Checks run in order and the first match wins, so a deadline tomorrow gets 3 even
            // when tomorrow is in next month.
            if (deadline is null)
                return ("Без срока", 0);

            var today = SystemTime.Today;

            if (deadline.Value.Date < today)
                return ("Просроченные", 1);

            if (deadline.Value.Date == today)
                return ("Сегодня", 2);

            if (deadline.Value.Date == today.AddDays(1))
                return ("Завтра", 3);

            // DayOfWeek counts Sunday as 0, so the bound is the coming Sunday. On a Wednesday it
            // is 7 - 3 = 4 days ahead, which puts Friday and Saturday here. On a Saturday the
            // bound equals tomorrow, so this bucket stays empty.
            if (deadline.Value.Date < today.AddDays(7 - (int)today.DayOfWeek))
                return ("На этой неделе", 4);

            // The bound is the first day of next month.
            if (deadline.Value.Date < new DateTime(today.Year, today.Month, 1).AddMonths(1))
                return ("В этом месяце", 5);

            // Later dates this year are grouped by month name in the current culture. Adding 100
            // to the month (September gives 109) keeps these groups after buckets 0 to 5.
            if (deadline.Value.Date < new DateTime(today.Year, 1, 1).AddYears(1))
                return (deadline.Value.ToString("MMMM").Capitalize(), deadline.Value.Month + 100);

            // A four-digit year exceeds 112, so later years sort after the month groups, in
            // ascending order.
            return (deadline.Value.Year.ToString(), deadline.Value.Year);
        }

        private static ListItemGroupViewDTO CreateGroup(string name, IEnumerable<TaskListItem> listItems, long? sortOrder = null)
        {
            var items = listItems.Distinct().ToList();

            return new ListItemGroupViewDTO
            {
                Name = name,
                SortOrder = sortOrder,
                Items = items.Select(x => x.ToViewDTO()).ToList()
            };
        }
        
        private static ListItemGroupViewDTO CreateGroup(string name, IEnumerable<DocumentListItem> listItems, long? sortOrder = null)
        {
            // In the paired grouping, a document repeats once per matching task. Distinct lists it
            // once per group, using the type's equality.
            var items = listItems.Distinct().ToList();

            return new ListItemGroupViewDTO
            {
                Name = name,
                SortOrder = sortOrder,
                Items = items.Select(x => x.ToWithTasksViewDTO()).ToList()
            };
        }

        public static readonly string ExpiredDocumentsSearchAlias = "expiredDocuments";
    }
}

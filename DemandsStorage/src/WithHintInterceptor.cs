/*
 * Adds SQL Server table hints to EF Core queries, driven by query tags. EF Core writes each tag
 * built by GenerateTag at the top of the command as a line starting with "-- ". Before any reader
 * command runs, sync or async, the interceptor reads those leading lines, finds each tagged table
 * in the SQL and inserts a WITH (hint) clause after the next closing bracket, unless one is
 * already there.
 */
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Demands.Storage
{
    internal sealed class WithHintInterceptor : DbCommandInterceptor
    {
        public static readonly WithHintInterceptor Instance = new();

        /// <summary>
        /// Example: GenerateTag("Doc", "NOLOCK") gives "th|[Doc]|NOLOCK". Once it is prefixed with
        /// "-- ", TryParseTag yields table "[Doc]", brackets kept, and hint "NOLOCK".
        /// </summary>
        public static string GenerateTag([NotNull] string tableName, [NotNull] string hint) => $"th|[{tableName}]|{hint}";

        static bool TryParseTag([NotNull] string tag, out string tableName, out string hint)
        {
            tableName = string.Empty;
            hint = string.Empty;

            if (!tag.StartsWith("-- th"))
            {
                return false;
            }

            string[] parts = tag.Split("|", StringSplitOptions.None);

            if (parts.Length < 3)
            {
                return false;
            }

            tableName = parts[1];
            hint = parts[2];

            return true;
        }

        public override InterceptionResult<DbDataReader> ReaderExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result)
        {
            AddHintIfNeed(command);

            return base.ReaderExecuting(command, eventData, result);
        }

        public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = default)
        {
            AddHintIfNeed(command);

            return base.ReaderExecutingAsync(command, eventData, result, cancellationToken);
        }

        static void AddHintIfNeed(DbCommand command)
        {
            using StringReader reader = new(command.CommandText);

            int tagsLength = 0;

            while (true)
            {
                string? line = reader.ReadLine();

                if (line is null)
                {
                    break;
                }

                // Blank lines are skipped. The first non-blank line that is not a hint tag ends
                // the scan, so only tags at the start of the command are applied.
                if (line != string.Empty)
                {
                    if (!TryParseTag(line, out string table, out string hint))
                    {
                        break;
                    }

                    tagsLength += line.Length;
                    int tableNameIndex = command.CommandText.IndexOf(table, tagsLength, StringComparison.OrdinalIgnoreCase);

                    if (tableNameIndex == -1)
                    {
                        break;
                    }

                    // Looks at most 10 characters past the table name for the next ']', which
                    // normally closes the alias. Math.Min keeps the count inside the string so
                    // IndexOf does not throw near its end.
                    tableNameIndex = command.CommandText.IndexOf(']', tableNameIndex + table.Length, Math.Min(10, command.CommandText.Length - (tableNameIndex + table.Length)));

                    if (tableNameIndex == -1)
                    {
                        break;
                    }

                    // A WITH within five characters after that bracket means a hint is already
                    // present, so none is added.
                    if (command.CommandText.IndexOf("WITH", tableNameIndex + 1, Math.Min(5, command.CommandText.Length - (tableNameIndex + 1)), StringComparison.OrdinalIgnoreCase) == -1)
                    {
                        command.CommandText = command.CommandText.Insert(tableNameIndex + 2, $"WITH ({hint})");
                    }
                }
            }
        }
    }
}

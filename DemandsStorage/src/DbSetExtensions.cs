/*
 * Marks LINQ queries with a table hint by adding a query tag, built by
 * WithHintInterceptor.GenerateTag from a table name and the hint text.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Demands.Storage
{
    public static class DbSetExtensions
    {

        /// <summary>
        /// Looks up T's table name in the context's EF model. If T is not part of the model,
        /// FindEntityType returns null and the next line throws.
        /// </summary>
        public static IQueryable<T> WithHint<T>(this DbSet<T> self, string hint) where T : class
        {
            var context = self.GetService<ICurrentDbContext>().Context;
            var entityType = context.Model.FindEntityType(typeof(T));

            return self.TagWith(WithHintInterceptor.GenerateTag(entityType.GetTableName()!, hint));
        }

        /// <summary>
        /// Use this overload on an already composed query; the caller must pass the table name.
        /// </summary>
        public static IQueryable<T> WithHint<T>(this IQueryable<T> self, string tableName, string hint) where T : class
        {
            return self.TagWith(WithHintInterceptor.GenerateTag(tableName, hint));
        }
    }
}

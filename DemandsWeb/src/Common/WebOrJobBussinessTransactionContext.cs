/*
 * Stores per-transaction values in the current HTTP request's Items or, when there is no HTTP
 * context, in the current job context's Items. GetOrDefault returns default for a missing key and
 * casts otherwise, so a stored value of another type throws InvalidCastException. Set overwrites
 * an existing key.
 */
using Demands.Application;
using Demands.Core;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;

namespace Demands.Web.Common
{
    public class WebOrJobBussinessTransactionContext : IBusinessTransactionContext
    {
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly JobContextAccessor _jobContextAccessor;

        private IDictionary<object, object> Items => _httpContextAccessor?.HttpContext?.Items ?? _jobContextAccessor?.JobContext?.Items;

        public T GetOrDefault<T>(string key)
        {
            if (!Items.ContainsKey(key))
            {
                return default;
            }
            return (T)Items[key];
        }

        public bool Has(string key) => Items.ContainsKey(key);

        public void Set<T>(string key, T value) => Items[key] = value;

        public WebOrJobBussinessTransactionContext(IHttpContextAccessor httpContextAccessor, JobContextAccessor jobContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
            _jobContextAccessor = jobContextAccessor;
        }
    }
}

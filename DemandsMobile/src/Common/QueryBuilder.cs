/*
 * Builds a URL query string from key/value pairs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Demands.Mobile.Common
{
    internal static class QueryBuilder
    {
        internal static string GetQueryString(Dictionary<string, string> queryParameters)
        {
            // Both parts are URL-encoded, e.g. "a b"→"x&y" gives a+b=x%26y; empty input gives "".
            var parameters = queryParameters.Select(x => $"{HttpUtility.UrlEncode(x.Key)}={HttpUtility.UrlEncode(x.Value)}");
            return string.Join("&", parameters);
        }
    }
}

/*
 * Header names added to outgoing requests: the application name goes on every request, and profile
 * and impersonation ids go only when set.
 */
namespace Demands.Mobile.Common
{
    internal static class CustomHeaders
    {
        public const string ImpersonateIdHeaderName = "X-ImpersonateId";
        public const string ProfileIdHeaderName = "X-ProfileId";
        public const string OperationProfileIdHeaderName = "X-OperationProfileId";
        public const string ClientApplicationHeaderName = "X-ApplicationName";
    }
}

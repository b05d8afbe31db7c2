/*
 * Builds optional per-client-IP rate limiting from the "ByIPLimits" configuration section and
 * registers Kestrel options from the "Kestrel" section. The limiters are created in the
 * constructor, so RegisterServices already knows whether any limits are configured. A concurrency
 * limiter, a sliding window limiter, or both are built from their subsections and chained into one
 * global limiter. A rejected request gets HTTP 429, and loopback clients are never limited.
 */
using System.Net;
using System.Threading.RateLimiting;
using Demands.Common;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.RateLimiting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Modules
{
    public class RateLimitingModule : IModule
    {
        private readonly IConfiguration _configuration;
        /// <summary>
        /// The array is empty when no limits are configured. It holds the concurrency limiter first
        /// and the sliding window limiter second.
        /// </summary>
        private readonly PartitionedRateLimiter<HttpContext>[] _rateLimiters;

        /// <summary>
        /// This is false when "ByIPLimits" is missing, or when it has neither a "Concurrency" nor a
        /// "SlidingWindow" subsection.
        /// </summary>
        public bool RateLimitingEnabled => _rateLimiters.Any();

        public RateLimitingModule(IConfiguration configuration)
        {
            _configuration = configuration;
            _rateLimiters = CreateRateLimiters(configuration);
        }

        public void RegisterServices(IServiceCollection services)
        {
            // Kestrel options are bound whether or not rate limiting is enabled.
            services.Configure<KestrelServerOptions>(_configuration.GetSection("Kestrel"));
            if (RateLimitingEnabled)
            {
                AddRateLimiting(services);
            }
        }

        private void AddRateLimiting(IServiceCollection services)
        {
            services.AddRateLimiter(options =>
            {
                options.RejectionStatusCode = StatusCodes.Status429TooManyRequests;
                // In a chained limiter a request has to get a lease from every limiter in the
                // array. For example, with Concurrency PermitLimit 10 set, an eleventh
                // simultaneous request from one IP is rejected even if the sliding window still
                // has room.
                options.GlobalLimiter = PartitionedRateLimiter.CreateChained(_rateLimiters);
            });
        }

        private PartitionedRateLimiter<HttpContext>[] CreateRateLimiters(IConfiguration configuration)
        {
            var limitsSection = configuration.GetSection("ByIPLimits");
            if (!limitsSection.Exists())
            {
                // Returning an empty array here turns rate limiting off entirely.
                return Array.Empty<PartitionedRateLimiter<HttpContext>>();
            }

            List<PartitionedRateLimiter<HttpContext>> loadedRateLimiters = new();

            var concurrencyOptions = GetOptions<ConcurrencyLimiterOptions>(limitsSection, "Concurrency");
            if (concurrencyOptions != null)
            {
                loadedRateLimiters.Add(
            CreateConcurrencyLimiter(concurrencyOptions));
            }

            var slidingWindowOptions = GetOptions<SlidingWindowRateLimiterOptions>(limitsSection, "SlidingWindow");
            if (slidingWindowOptions != null)
            {
                loadedRateLimiters.Add(
                CreateSlidingWindowLimiter(slidingWindowOptions));
            }

            return loadedRateLimiters.ToArray();
        }

        /// <summary>
        /// This returns null only when the subsection is absent. A subsection that is present but
        /// has unknown keys still gives a new T with default values for any property it does not
        /// set.
        /// </summary>
        private T? GetOptions<T>(IConfigurationSection limitsSection, string sectionName) where T : class, new()
        {
            var section = limitsSection.GetSection(sectionName);
            if (!section.Exists())
            {
                return null;
            }

            var result = new T();
            section.Bind(result);
            return result;
        }

        private PartitionedRateLimiter<HttpContext> CreateSlidingWindowLimiter(SlidingWindowRateLimiterOptions options)
        {
            return PartitionedRateLimiter.Create<HttpContext, IPAddress>(context =>
            {
                var remoteIpAddress = context.Connection.RemoteIpAddress;
                
                // Each non-loopback address gets its own partition keyed by that IP. All of those
                // partitions share the same options instance.
                if (!IPAddress.IsLoopback(remoteIpAddress))
                {
                    return RateLimitPartition.GetSlidingWindowLimiter(remoteIpAddress, _ => options);
                }

                // Every loopback request falls into one shared partition that has no limit.
                return RateLimitPartition.GetNoLimiter(IPAddress.Loopback);
            });
        }

        private PartitionedRateLimiter<HttpContext> CreateConcurrencyLimiter(ConcurrencyLimiterOptions options)
        {
            return PartitionedRateLimiter.Create<HttpContext, IPAddress>(context =>
            {
                var remoteIpAddress = context.Connection.RemoteIpAddress;
                
                // Each client IP gets its own concurrency count, so one busy client does not use
                // up the permits of another.
                if (!IPAddress.IsLoopback(remoteIpAddress))
                {
                    return RateLimitPartition.GetConcurrencyLimiter(remoteIpAddress, _ => options);
                }

                return RateLimitPartition.GetNoLimiter(IPAddress.Loopback);
            });
        }
    }
}

/*
 * Holds the option callbacks for form limits, the SignalR JSON payload format, the global MVC
 * filters, the MVC JSON format and the Swagger documents. It also keeps the application and host
 * configuration objects passed to its constructor for use elsewhere in the class.
 */
using System;
using Demands.Common;
using Demands.Core;
using Demands.Infrastructure.Public;
using Demands.Request;
using Demands.Services.OrgStructure;
using Demands.Web.Common;
using Demands.Web.Common.Filters;
using Hangfire;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.NewtonsoftJson;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Serilog;
using Microsoft.Extensions.Hosting;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Demands.Web.Modules
{
    public partial class WebModule : IModule
    {
        private readonly DemandsConfiguration _demandsConfig;
        private readonly IConfiguration _configuration;

        public WebModule(DemandsConfiguration config, IConfiguration configuration)
        {
            _demandsConfig = config;
            _configuration = configuration;
        }

        private static void ConfigureFormOptions(FormOptions options)
        {
            // Setting both limits to int.MaxValue (2,147,483,647 bytes, about 2 GB) removes the
            // practical cap on form field length and on multipart upload size.
            options.ValueLengthLimit = int.MaxValue;
            options.MultipartBodyLengthLimit = int.MaxValue;
        }

        private static void ConfigureHubProtocol(NewtonsoftJsonHubProtocolOptions options)
        {
            // SignalR payloads leave out null properties and write enums as names. Property names
            // are camelCased, but dictionary keys stay as they are, so a key "UserId" is sent
            // unchanged.
            options.PayloadSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
            options.PayloadSerializerSettings.Converters.Add(new StringEnumConverter());
            options.PayloadSerializerSettings.Converters.Add(new JsonGuidConverter());
            var contractResolver = new CamelCasePropertyNamesContractResolver();
            contractResolver.NamingStrategy.ProcessDictionaryKeys = false;
            options.PayloadSerializerSettings.ContractResolver = contractResolver;
        }

        private static void ConfigureMvc(MvcOptions options)
        {
            // Added to MvcOptions.Filters, these filters run on every MVC action. The
            // authorization filter is registered before the business transaction filter.
            options.Filters.Add<DemandsAuthorizationFilter>();
            options.Filters.Add<BusinessTransactionFilterAttribute>();
        }

        private static void ConfigureNewtonsoftJson(MvcNewtonsoftJsonOptions options)
        {
            // DateTime values are converted to the server's local time when serialized and
            // deserialized. Unlike the SignalR settings, no camelCase contract resolver is set
            // here.
            options.SerializerSettings.DateTimeZoneHandling = DateTimeZoneHandling.Local;
            options.SerializerSettings.NullValueHandling = NullValueHandling.Ignore;
            options.SerializerSettings.Converters.Add(new StringEnumConverter());
            options.SerializerSettings.Converters.Add(new JsonGuidConverter());
        }

        private static void ConfigureSwagger(SwaggerGenOptions options)
        {
            // The first argument is the document name used in the generated endpoint path, for
            // example /swagger/public/swagger.json by default. Version is only a label shown in
            // that document.
            options.SwaggerDoc("site", new OpenApiInfo { Title = "Demands Site API", Version = "v2" });
            options.SwaggerDoc("public", new OpenApiInfo { Title = "Demands Public API", Version = "v3" });
            options.SwaggerDoc("tablet", new OpenApiInfo { Title = "Demands Tablet API", Version = "v1" });
            options.SwaggerDoc("org", new OpenApiInfo { Title = "Demands Org API", Version = "v2" });
            options.SwaggerDoc("mobile", new OpenApiInfo { Title = "Demands Mobile API", Version = "v2" });
        }
    }
}

/*
 * Lets a plugin run as a Demands web application by subclassing this type and supplying service
 * and pipeline setup. Start wraps the instance in a private DemandsWebApplication subclass whose
 * two overrides forward to the abstract methods.
 */
using Demands.Core;
using Demands.Web;
using Microsoft.AspNetCore.Builder;

namespace Solo.Plugin.Web;

public abstract class PluginWebApplication
{
   private class PluginDemandsWebApplication : DemandsWebApplication
   {
      private PluginWebApplication _app;

      /// <summary>
      /// Returns itself so it can be chained into Start; both overrides read _app, so it must be
      /// set before Start runs.
      /// </summary>
      internal PluginDemandsWebApplication SetApp(PluginWebApplication app)
      {
         _app = app;
         return this;
      }

      protected override void ConfigureServices(WebApplicationBuilder builder, DemandsConfiguration config)
      {
         _app.ConfigurePluginServices(builder, config);
      }

      protected override void Configure(WebApplication app)
      {
         _app.ConfigurePlugin(app);
      }
   }

   protected abstract void ConfigurePluginServices(WebApplicationBuilder builder, DemandsConfiguration config);
   protected abstract void ConfigurePlugin(WebApplication app);

   public void Start(string[] args)
   {
      new PluginDemandsWebApplication().SetApp(this).Start(args);
   }
}

/*
 * Places an assembly first among MVC application parts by copying the existing parts, removing
 * them, adding the assembly, then appending the copies in their previous order.
 */
using System.Linq;
using System.Reflection;
using Demands;
using Microsoft.Extensions.DependencyInjection;

namespace Solo.Plugin.Web.Extensions;

public static class MvcBuilderExtensions
{
   public static void InsertApplicationPart(this IMvcBuilder mvcBuilder, Assembly assembly)
   {
      // Copied to a list because the live collection is emptied on the next line.
      var applicationParts = mvcBuilder.PartManager.ApplicationParts.ToList();

      mvcBuilder.PartManager.ApplicationParts.RemoveRange(applicationParts);

      var builder = mvcBuilder.AddApplicationPart(assembly);

      builder.PartManager.ApplicationParts.AddRange(applicationParts);
   }
}

/*
 * Builds an array of version labels: first the optional container version passed in, then the
 * server, client and custom entries read from a meta.json file, which is found relative to the
 * process's working directory. If reading or parsing that file fails, a warning is logged and the
 * labels added so far are returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Demands.Web.Common.Extensions
{
	public static class AppVersionExtensions
	{
		public static string[] BuildAppVersions(this IApplicationBuilder app, ILogger logger, string? soloVersion)
		{
			var list = new List<string>();
			if (!string.IsNullOrEmpty(soloVersion))
				list.Add($"Container: {soloVersion}");

			string metaPath = "meta.json";
			if (File.Exists(metaPath))
			{
				try
				{
					var jsonContent = File.ReadAllText(metaPath);
					var meta = JsonConvert.DeserializeObject<PluginMeta>(jsonContent);
					if (meta != null)
					{
						if (!string.IsNullOrEmpty(meta.Server))
							list.Add($"Server: {meta.Server}");
						if (!string.IsNullOrEmpty(meta.Client))
							list.Add($"Client: {meta.Client}");
						if (meta.Custom != null)
						{
							foreach (var kvp in meta.Custom)
							{
								// Custom pairs with an empty key or value are skipped, so
								// ("Build", "") adds nothing.
								if (!string.IsNullOrEmpty(kvp.Key) && !string.IsNullOrEmpty(kvp.Value))
									list.Add($"{kvp.Key}: {kvp.Value}");
							}
						}
					}
				}
				catch (Exception ex)
				{
					logger.LogWarning(ex, "Failed to read plugin version from meta.json");
				}
			}

			return list.ToArray();
		}
	}
}

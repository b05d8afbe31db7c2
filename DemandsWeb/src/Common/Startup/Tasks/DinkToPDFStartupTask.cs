using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Web.Common.Startup.Tasks
{
	/// <summary>
	/// Loads the native wkhtmltox library for the current OS and bitness, so DinkToPdf's native
	/// calls can resolve it.
	/// </summary>
	public class DinkToPDFStartupTask : IStartupTask
	{
		/// <summary>
		/// Exposes the protected LoadUnmanagedDll so that a library can be loaded from an absolute
		/// path.
		/// </summary>
		private class CustomAssemblyLoadContext : System.Runtime.Loader.AssemblyLoadContext
		{
			public IntPtr LoadUnmanagedLibrary(string absolutePath)
			{
				return LoadUnmanagedDll(absolutePath);
			}
			protected override IntPtr LoadUnmanagedDll(String unmanagedDllName)
			{
				return LoadUnmanagedDllFromPath(unmanagedDllName);
			}
		}

		private readonly ILogger<DinkToPDFStartupTask> _logger;
		private readonly IWebHostEnvironment _environment;

		public DinkToPDFStartupTask(IWebHostEnvironment environment, ILogger<DinkToPDFStartupTask> logger)
		{
			_logger = logger;
			_environment = environment;
		}

		public Task Run(CancellationToken ct)
		{
			// Selects the runtimes folder suffix, e.g. "linux-x64" in a 64-bit process on Linux.
			var architecture = Environment.Is64BitProcess ? "-x64" : "-x86";

			var rootFolder = GetRootFolder();

			_logger.LogDebug($"Loading DinkToPDF libraries...");

			if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX))
			{
				string libPath = Path.Combine(rootFolder, "runtimes", $"osx{architecture}", "native", "libwkhtmltox.dylib");
				libPath = Path.GetFullPath(libPath);
				new CustomAssemblyLoadContext().LoadUnmanagedLibrary(libPath);
			}
			
			if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux))
			{
				// Check if running inside Docker container
				if (Environment.GetEnvironmentVariable("DOTNET_RUNNING_IN_CONTAINER") == "true")
				{
					// Use absolute path directly for consistency
					new CustomAssemblyLoadContext().LoadUnmanagedLibrary("/app/libwkhtmltox.so");
				}
				else
				{
					// For local development, use runtimes folder
					string libPath = Path.Combine(rootFolder, "runtimes", $"linux{architecture}", "native", "libwkhtmltox.so");
					libPath = Path.GetFullPath(libPath);
					new CustomAssemblyLoadContext().LoadUnmanagedLibrary(libPath);
				}
			}

			if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
			{
				string libPath = Path.Combine(rootFolder, "runtimes", $"win{architecture}", "native", "libwkhtmltox.dll");
				// On Windows the combined path is passed on without GetFullPath normalisation.
				new CustomAssemblyLoadContext().LoadUnmanagedLibrary(libPath);
			}

			return Task.CompletedTask;
		}
		
		/// <summary>
		/// Gets the root folder of the application deployment.
		/// Strips the "/runtimes/any/lib/net8.0" suffix from the assembly location when present.
		/// </summary>
		/// <returns>The root folder path.</returns>
		/// <exception cref="InvalidOperationException">Thrown when unable to determine the assembly directory.</exception>
		private static string GetRootFolder()
		{
			// The root is derived from the DinkToPdf assembly's location, not the entry
			// assembly's.
			string assemblyLocation = typeof(DinkToPdf.BasicConverter).Assembly.Location;
			string assemblyDirectory = GetDirectoryNameUniversal(assemblyLocation);

			if (string.IsNullOrEmpty(assemblyDirectory))
				throw new InvalidOperationException("Unable to determine assembly directory.");

			if (!assemblyDirectory
				.Replace('\\', '/')
				.EndsWith("/runtimes/any/lib/net8.0", StringComparison.OrdinalIgnoreCase))
				return assemblyDirectory;

			// Example: "/srv/app/runtimes/any/lib/net8.0" (32 chars) minus the 24-char suffix
			// gives index 8, so the result is "/srv/app".
			int customPathStartIndex = assemblyDirectory.Length - "/runtimes/any/lib/net8.0".Length;

			// Also drops one extra separator directly before the suffix.
			if (customPathStartIndex > 0 && IsDirectorySeparator(assemblyDirectory[customPathStartIndex - 1]))
				customPathStartIndex--;

			// If the suffix is the whole path, only the root remains, e.g. "/".
			if (customPathStartIndex <= 0)
				return GetPathRootUniversal(assemblyDirectory);

			string rootFolder = assemblyDirectory.Substring(0, customPathStartIndex);

			// A relative remainder falls back to the untrimmed directory.
			if (!IsAbsolutePathUniversal(rootFolder))
				return assemblyDirectory;

			return rootFolder;
		}
		
		/// <summary>
		/// Gets directory path for Windows, macOS, and Linux paths.
		/// </summary>
		private static string GetDirectoryNameUniversal(string path)
		{
			if (string.IsNullOrEmpty(path))
				return string.Empty;

			// Both separators are checked, so Windows-style and Unix-style paths are parsed on any
			// OS.
			int lastSeparator = Math.Max(path.LastIndexOf('/'), path.LastIndexOf('\\'));

			// A separator at index 0 yields empty, e.g. "/x" gives "", which makes GetRootFolder
			// throw.
			if (lastSeparator <= 0)
				return string.Empty;

			return path.Substring(0, lastSeparator);
		}

		/// <summary>
		/// Gets root token for Windows, macOS, and Linux paths.
		/// </summary>
		private static string GetPathRootUniversal(string path)
		{
			if (string.IsNullOrEmpty(path))
				return string.Empty;

			// UNC or double-slash paths return the two leading characters.
			if (path.StartsWith("\\\\") || path.StartsWith("//"))
			{
				if (path.Length < 2)
					return path;

				return path.Substring(0, 2);
			}

			if (path.StartsWith("/"))
				return "/";

			// Drive-letter paths: "C:\dir" gives "C:\", while "C:dir" gives "C:".
			if (path.Length >= 2 && path[1] == ':')
			{
				if (path.Length < 3 || !IsDirectorySeparator(path[2]))
					return path.Substring(0, 2);

				return path.Substring(0, 3);
			}

			return string.Empty;
		}

		/// <summary>
		/// Checks whether a path is absolute for Windows, macOS, and Linux.
		/// </summary>
		private static bool IsAbsolutePathUniversal(string path)
		{
			if (string.IsNullOrEmpty(path))
				return false;

			if (path.StartsWith("/"))
				return true;

			if (path.StartsWith("\\\\"))
				return true;

			if (path.Length >= 3 && path[1] == ':' && IsDirectorySeparator(path[2]))
				return true;

			return false;
		}

		/// <summary>
		/// Checks whether a character is a directory separator for Windows, macOS, and Linux.
		/// </summary>
		private static bool IsDirectorySeparator(char value)
		{
			return value == '/' || value == '\\';
		}
	}
}

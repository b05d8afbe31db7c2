/*
 * Puts the request model binder provider first in MVC's provider list, so it is asked before the
 * built-in providers and wins whenever it returns a binder.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace Demands.Web.Common;

public class ConfigureMvcOptions : IConfigureOptions<MvcOptions>
{
	private readonly RequestModelBinderProvider _requestModelBinderProvider;

	public ConfigureMvcOptions(RequestModelBinderProvider requestModelBinderProvider)
	{
		_requestModelBinderProvider = requestModelBinderProvider;
	}

	public void Configure(MvcOptions options)
	{
		options.ModelBinderProviders.Insert(0, _requestModelBinderProvider);
	}
}

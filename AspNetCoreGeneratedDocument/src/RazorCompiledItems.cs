// The compiled views of this folder, listed for the Razor runtime: it finds views of an
// application part by these assembly attributes (the Razor compiler writes them beside each view;
// the generated files here came without them).
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Views_Shared_Document), @"mvc.1.0.view", @"/Views/Shared/Document.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Views_Shared_DocumentStyle), @"mvc.1.0.view", @"/Views/Shared/DocumentStyle.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Views_Shared_Facsimile), @"mvc.1.0.view", @"/Views/Shared/Facsimile.cshtml")]
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Views_Shared_InlineSignatureTemplate), @"mvc.1.0.view", @"/Views/Shared/InlineSignatureTemplate.cshtml")]

// The Razor SDK adds this only to assemblies it compiles .cshtml files into; these views come
// precompiled, so it is given here: MVC then reads the compiled views of this assembly as well as
// its controllers.
[assembly: global::Microsoft.AspNetCore.Mvc.ApplicationParts.ProvideApplicationPartFactoryAttribute("Microsoft.AspNetCore.Mvc.ApplicationParts.ConsolidatedAssemblyApplicationPartFactory, Microsoft.AspNetCore.Mvc.Razor")]

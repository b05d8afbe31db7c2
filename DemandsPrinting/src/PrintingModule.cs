/*
 * Wires the printing services into dependency injection: template rendering, HTML-to-PDF
 * conversion, barcodes, watermark and scratch overlays, Word diffs and templates, attachment
 * checks and signature-region detection. There is one instance of each singleton for the whole
 * application, so any state it keeps is shared by every request. Scoped services get one instance
 * per scope. RegisterServices is meant to run once while the container is being built.
 */
using Demands.Application.Tablet;
using Demands.Common;
using Demands.Printing.Barcodes;
using Demands.Printing.Specifications;
using Demands.Printing.Templates;
using Demands.Printing.WordTemplates;
using Demands.Services.Attachments;
using Demands.Services.Templates;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.WebEncoders;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using Demands.Application.Api;
using Demands.Printing.Watermarks;
using Demands.Services;

namespace Demands.Printing
{
  public class PrintingModule : IModule
  {
    public void RegisterServices(IServiceCollection services)
    {
      // Each AddSingleton call that names an implementation type creates its own instance. The
      // tablet and API interfaces therefore get two separate SignatureRegionDetectorService
      // objects, and IFileConverter and PDFService below get two separate PDFService objects in
      // the same way.
      services.AddSingleton<ISignatureRegionDetectorTabletService, SignatureRegionDetectorService>();
      services.AddSingleton<ISignatureRegionDetectorApiService, SignatureRegionDetectorService>();
      services.AddScoped<IDocumentTemplateService, DocumentTemplateService>();
      services.AddScoped<Demands.Printing.DinkToDPF.IHtmlTemplateService, Demands.Printing.DinkToDPF.HtmlTemplateService>();
      services.AddScoped<Demands.Printing.DinkToDPF.IHtmlToPdfConverter, Demands.Printing.DinkToDPF.HtmlToPdfConverter>();
      services.AddScoped<DinkToDPF.EmailHtmlToPDFConverter>();
      services.AddScoped<IPdfService, Demands.Printing.DinkToDPF.DinkToPdfService>();
      services.AddScoped<ITemplateRenderer, TemplateRenderer>();
      services.AddScoped<IScratchOverlayService, ScratchOverlayService>();
      services.AddScoped<IBarcodeService, SkiaBarcodeService>();
      services.AddScoped<IPdfPageStampConstructor, PdfPageStampConstructor>();
      services.AddSingleton<IFileDiffGenerator, WordFileDiffGenerator>();
      services.AddSingleton<IPdfSpecificationConverter, PdfSpecificationConverter>();
      services.AddSingleton<IFileConverter, PDFService>();
      services.AddSingleton<PDFService, PDFService>();
      services.AddScoped<IAttachmentVerifier, AttachmentVerifier>();
      services.AddScoped<IEmailAttachmentsExtractor, EmailAttachmentsExtractor>();
      // PrintingQueue must stay a singleton so that every service that queues work shares the same
      // worker.
      services.AddSingleton<PrintingQueue, PrintingQueue>();
      services.AddSingleton<WatermarkOverlayConfiguration>();
      services.AddSingleton<IWatermarkOverlayService, WatermarkOverlayService>();
      services.AddSingleton<WatermarkTextStateFactory, WatermarkTextStateFactory>();
      services.AddSingleton<WatermarkStampFactory, WatermarkStampFactory>();
      services.AddSingleton<WordTemplateEngine, WordTemplateEngine>();
      services.AddSingleton<IWordTemplateService, WordTemplateService>();
      services.AddSingleton<WordTemplateLocator, WordTemplateLocator>();
      services.AddScoped<IFileSanitizer, FileSanitizer>();

      services.Configure<WebEncoderOptions>(options =>
      {
        // Allowing every Unicode range lets the web HTML encoder write letters outside Basic Latin
        // as they are, instead of escaping them as numeric character references.
        options.TextEncoderSettings = new TextEncoderSettings(UnicodeRanges.All);
      });
    }
  }
}

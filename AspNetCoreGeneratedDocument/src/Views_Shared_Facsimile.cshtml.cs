/*
 * Renders one facsimile as an absolutely positioned div. The div's width, height and bottom offset
 * are scaled from the model's Facsimile dimensions by a fixed pixels-per-unit factor and rounded
 * up. Its horizontal placement follows the model's HorizontalPosition. The facsimile content is
 * held as bytes, decoded as UTF-8 and written without HTML encoding, so it has to be markup
 * already. The signature view includes this view inside a relatively positioned box, which this
 * absolute div is placed against.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Demands.Templates.Views.Models;
    #nullable restore
#line 1 "/Views/Shared/Facsimile.cshtml"
using Demands.Templates.Extensions;

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/Facsimile.cshtml")]
    #nullable restore
    internal sealed class Views_Shared_Facsimile : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Demands.Templates.Views.Models.FacsimileViewModel>
    #nullable disable
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");

#line 3 "/Views/Shared/Facsimile.cshtml"
      
        // Blue text colour set on the wrapper div and inherited by the facsimile markup inside it.
        var c = "rgb(80, 80, 255)";
        var pxPerMm = 911.0 / 210; // ширина А4 на 96 dpi и при масштабе 90% (см. событие "PAGE_WEB_PRINT_SCALE:100" в patch-page.js)
        // Ceiling rounds up, so the box is never smaller than the scaled size. For example, Width
        // 50 times about 4.338 gives 216.9, which is written as 217.
        var width = Math.Ceiling(Model.Facsimile.Width * pxPerMm);
        var height = Math.Ceiling(Model.Facsimile.Height * pxPerMm);
        // Baseline minus Height gives the offset from the container bottom. For example, Baseline
        // 5 and Height 15 give -10 × 4.338 = -43.38, and Ceiling rounds toward zero to -43, so the
        // div extends 43px below the box; equal values give 0.
        var bottom = Math.Ceiling((Model.Facsimile.Baseline - Model.Facsimile.Height) * pxPerMm);

        // Left and Right pin the div to that edge. Every other value places the left edge at the
        // middle and shifts it back by half its own width, which centres it; the -webkit- copy
        // serves renderers that only know the prefixed transform.
        var alignmentStyle = Model.HorizontalPosition switch
        {
            HorizontalPosition.Left => "left: 0;",
            HorizontalPosition.Right => "right: 0;",
            _ => "-webkit-transform: translateX(-50%); transform: translateX(-50%); left: 50%;"
        };

    
#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n<div");
            // With more than one value the attribute is always written. Each following
            // WriteAttributeValue adds a prefix (a space or nothing) and a value, and
            // EndWriteAttribute closes the quote, giving for example style="position: absolute;
            // margin: auto; width: 217px; ... left: 0; ".
            BeginWriteAttribute("style", " style=\"", 763, "\"", 902, 18);
            WriteAttributeValue("", 771, "position:", 771, 9, true);
            WriteAttributeValue(" ", 780, "absolute;", 781, 10, true);
            WriteAttributeValue(" ", 790, "margin:", 791, 8, true);
            WriteAttributeValue(" ", 798, "auto;", 799, 6, true);
            WriteAttributeValue(" ", 804, "width:", 805, 7, true);
            // Non-literal values are HTML-encoded as they are written. Because Ceiling yields a
            // whole number, the double prints without a fractional part, so no culture-specific
            // decimal separator enters the CSS.
            WriteAttributeValue(" ", 811, 
#nullable restore
#line 13 "/Views/Shared/Facsimile.cshtml"
               width

#line default
#line hidden
#nullable disable
            , 812, 8, false);
            WriteAttributeValue("", 820, "px;", 820, 3, true);
            WriteAttributeValue(" ", 823, "height:", 824, 8, true);
            WriteAttributeValue(" ", 831, 
#nullable restore
#line 13 "/Views/Shared/Facsimile.cshtml"
                                          height

#line default
#line hidden
#nullable disable
            , 832, 9, false);
            WriteAttributeValue("", 841, "px;", 841, 3, true);
            WriteAttributeValue(" ", 844, "bottom:", 845, 8, true);
            WriteAttributeValue(" ", 852, 
#nullable restore
#line 13 "/Views/Shared/Facsimile.cshtml"
                                                            bottom

#line default
#line hidden
#nullable disable
            , 853, 9, false);
            WriteAttributeValue("", 862, "px;", 862, 3, true);
            WriteAttributeValue(" ", 865, "color:", 866, 7, true);
            WriteAttributeValue(" ", 872, 
#nullable restore
#line 13 "/Views/Shared/Facsimile.cshtml"
                                                                           c

#line default
#line hidden
#nullable disable
            , 873, 8, false);
            WriteAttributeValue("", 881, ";", 881, 1, true);
            // alignmentStyle already ends with its own semicolon, so no separator is written after
            // it.
            WriteAttributeValue(" ", 882, 
#nullable restore
#line 13 "/Views/Shared/Facsimile.cshtml"
                                                                             alignmentStyle

#line default
#line hidden
#nullable disable
            , 883, 18, false);
            WriteAttributeValue(" ", 901, "", 902, 1, true);
            EndWriteAttribute();
            WriteLiteral(">\r\n    ");
#nullable restore
#line 14 "/Views/Shared/Facsimile.cshtml"
// Html.Raw keeps the decoded markup from being encoded; Model.Facsimile.Value must be non-null,
// since UTF8.GetString throws on null.
Write(Html.Raw(System.Text.Encoding.UTF8.GetString(Model.Facsimile.Value)));

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n</div>");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; } = default!;
        /// <summary>
        /// The only injected helper this view reads, for the Raw call above.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Demands.Templates.Views.Models.FacsimileViewModel> Html { get; private set; } = default!;
    }
}
#pragma warning restore 1591

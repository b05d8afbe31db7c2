/*
 * Builds PDF pages from raw attachment bytes with Aspose.Pdf. Text and image content each become a
 * new page on a given document, XML becomes lines of Arial text, and a page's size can be reduced
 * to whole points with a rotation flag. TryAddFileContentPage picks the text or image path from
 * the extension and reports false when neither matches. When a document number is given, text and
 * image pages get a roughly centred footer from AddFooter. Images are first capped by ApplyScale
 * and then fitted inside a 20-point margin.
 */
using Aspose.Pdf;
using Aspose.Pdf.Text;
using Demands.Core.Model.Extensions;
using Demands.Printing.Barcodes;
using System;
using System.IO;
using System.Linq;

namespace Demands.Printing;

internal static class PDFExtensions
{
	internal static NormalizedParameters GetNormalizedPageParameters(this Page page)
	{
		// Width is compared to height to classify the page, so a square page counts as landscape.
		// Example: a 595.3 by 841.9 rectangle becomes 595 by 841, is portrait, and gets
		// Rotation.on90.
		Rectangle pageRect = page.GetPageRect(true);
		bool isLandscape = pageRect.Width >= pageRect.Height;
		
		return new NormalizedParameters
		{
			Width = Math.Floor(pageRect.Width),
			Height = Math.Floor(pageRect.Height),
			ParallelRotation = isLandscape ? Rotation.None : Rotation.on90,
			IsRenderedAsLandscape = isLandscape,
		};
	}

	internal static bool TryAddFileContentPage(this Document pdf, string fileExtension, byte[] fileContent, string documentNumber = null)
	{
        // The extension is lowercased before the checks, so ".TXT" and ".txt" take the same path.
        if (fileExtension.ToLower().IsTxt())
        {
            pdf.AddTxtPage(fileContent, documentNumber);
        }
        else if (fileExtension.ToLower().IsImage())
        {
			pdf.AddImagePage(fileContent, documentNumber);
		}
        else
        {
            // Unsupported extensions add no page, which lets the caller drop the attachment.
            return false;
        }

        return true;
	}

	internal static void AddImagePage(this Document pdf, byte[] imageBytes, string documentNumber = null)
	{
		var memoryStream = new System.IO.MemoryStream(imageBytes);
		using (var image = Aspose.Imaging.Image.Load(memoryStream))
		{
			(float width, float height) = ApplyScale(image.Width, image.Height, PageSize.A4.Height - 20);
			float pageWidth = ((width > height) ? PageSize.A4.Height : PageSize.A4.Width);
			float pageHeight = ((width > height) ? PageSize.A4.Width : PageSize.A4.Height);
			float fit = Math.Min((pageWidth - 40f) / width, (pageHeight - 40f) / height);
			if (fit < 1f)
			{
				width *= fit;
				height *= fit;
			}
			Page page = pdf.Pages.Add();
			page.PageInfo = new PageInfo
			{
				Width = pageWidth,
				Height = pageHeight,
				Margin = new MarginInfo(20.0, 20.0, 20.0, 20.0)
			};
			Aspose.Pdf.Image image2 = new Aspose.Pdf.Image();
			// The stream was read to its end by Image.Load, so it is rewound before the PDF image
			// reads it again.
			memoryStream.Position = 0;
			image2.ImageStream = memoryStream;
			image2.FixWidth = width;
			image2.FixHeight = height;
			image2.HorizontalAlignment = HorizontalAlignment.Center;
			image2.VerticalAlignment = VerticalAlignment.Center;
			page.Paragraphs.Add(image2);
			// A whitespace-only number adds no footer here, while AddTxtPage checks only for null
			// or empty.
			if (!documentNumber.IsNullOrWhiteSpace())
			{
				AddFooter(page, documentNumber);
			}
		}
	}

	internal static void AddTxtPage(this Document pdf, byte[] fileData, string documentNumber = null)
	{
		Page page = pdf.Pages.Add();
		using MemoryStream memoryStream = new MemoryStream(fileData);
		StreamReader streamReader = new StreamReader(memoryStream);
		// The body runs before Peek is tested, so ReadLine is called at least once even on empty
		// input. Each line becomes its own paragraph on the same page.
		do
		{
			TextFragment text = new TextFragment(streamReader.ReadLine());
			page.Paragraphs.Add(text);
			if (!documentNumber.IsNullOrEmpty())
			{
				AddFooter(page, documentNumber);
			}
		}
		while (streamReader.Peek() != -1);
	}

	internal static void AddXmlPage(this Document pdf, byte[] fileData)
	{
		Page page = pdf.Pages.Add();
		using MemoryStream memoryStream = new MemoryStream(fileData);
		using StreamReader streamReader = new StreamReader(memoryStream);
		// Unlike AddTxtPage, the loop tests first, so empty input leaves a page with no text.
		while (streamReader.Peek() != -1)
		{
			TextFragment text = new TextFragment(streamReader.ReadLine())
			{
				TextState = 
				{
					Font = FontRepository.FindFont("Arial"), 
					FontSize = 10f
				}
			};
			page.Paragraphs.Add(text);
		}
	}

	private static void AddFooter(Page page, string demandNumber)
	{
		string footerText = "приложение к служебной записке #" + demandNumber;
		HeaderFooter footerTemp = new HeaderFooter();
		// The left margin centres the text roughly by assuming about 3 points per half character.
		// Example: on a 595-point page, a 40-character footer starts at 297.5 − 120 = 177.5.
		footerTemp.Margin = new MarginInfo(page.PageInfo.Width / 2.0 - footerText.Length * 3, 0.0, 0.0, 5.0);
		Paragraphs paragraphsTemp = new Paragraphs();
		paragraphsTemp.Add(new TextFragment(footerText));
		footerTemp.Paragraphs = paragraphsTemp;
		page.Footer = footerTemp;
	}

	private static (float width, float height) ApplyScale(float oldWidth, float oldHeight, float maxSize)
	{
		// The smaller ratio keeps the aspect ratio, and scaling applies only when it is below 1.
		// Example: 1000 by 500 with maxSize 822 gives scale 0.822, so 822 by 411.
		float scale = Math.Min(maxSize / oldWidth, maxSize / oldHeight);
		if (scale < 1f)
		{
			oldWidth *= scale;
			oldHeight *= scale;
		}

		return (width: oldWidth, height: oldHeight);
	}
}

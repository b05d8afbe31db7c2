using Demands.Common;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.Templates;

public static class WatermarkTextExtensions
{
    /// <summary>
    /// The watermark of a download of the document by the user: a classified document carries its
    /// classification and copy number on the first line and who downloaded it when on the third;
    /// the text set for all documents goes on the second line. Null when there is nothing to draw.
    /// </summary>
    public static WatermarkText GetWatermarkText(this Document self, User user, WatermarkConfiguration config)
    {
        var commonText = config?.TextForAllDocuments;
        var classified = self.SecurityClassification != SecurityClassification.Default;

        if (!classified && string.IsNullOrWhiteSpace(commonText))
            return null;

        var text = new WatermarkText
        {
            SecondLine = string.IsNullOrWhiteSpace(commonText) ? null : commonText
        };

        if (classified)
        {
            var classification = self.SecurityClassification.GetDisplayName();
            text.FirstLine = string.IsNullOrEmpty(self.SecurityClassificationNumber)
                ? classification
                : $"{classification} экз. № {self.SecurityClassificationNumber}";
            var who = user?.RealEmployee?.GetFullName();
            text.ThirdLine = string.IsNullOrEmpty(who)
                ? SystemTime.Now.ToString("dd.MM.yyyy HH:mm")
                : $"{who} {SystemTime.Now:dd.MM.yyyy HH:mm}";
        }

        return text;
    }
}

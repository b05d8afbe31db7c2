using System;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Mobile.DTO;
using Solo.Toolbox.Configurations;

namespace Demands.Application;

/// <summary>
/// Конфигурация бейджа для режима продукта
/// </summary>
public class ProductModeBadgeConfiguration : ICustomConfiguration
{
    private readonly Lazy<BadgeViewDTO> _getBadgeLazy;
    private readonly Lazy<BadgeMobileDTO> _getMobileBadgeLazy;

    /// <summary>
    /// Конструктор
    /// </summary>
    public ProductModeBadgeConfiguration()
    {
        // Built once on first access; Text and ColorVariant are init-only, so the cached value
        // cannot go stale.
        _getBadgeLazy = new Lazy<BadgeViewDTO>(() =>
        {
            // A null, empty or whitespace text means no badge is shown.
            if (!Text.IsNullOrWhiteSpace())
            {
                return new BadgeViewDTO(Text, ColorVariant);
            }

            return null;

        });
        
        _getMobileBadgeLazy = new Lazy<BadgeMobileDTO>(() =>
        {
            if (!Text.IsNullOrWhiteSpace())
            {
                // The web palette value is mapped to the mobile enum by name, so both enums must
                // have a member with the same name or Enum.Parse throws.
                return new BadgeMobileDTO(Text, Enum.Parse<Demands.Mobile.DTO.PaletteColorVariant>(ColorVariant.ToString()));
            }

            return null;
        });
    }
    
    /// <summary>
    /// Текст бейджа для режима продукта
    /// </summary>
    public string? Text { get; init; }

    /// <summary>
    /// Вариант цвета бейджа для режима продукта
    /// </summary>
    public View.DTO.DocumentLists.PaletteColorVariant ColorVariant { get; init; }

    /// <summary>
    /// Полученный бейдж для режима продукта
    /// </summary>
    public BadgeViewDTO? Badge => _getBadgeLazy.Value;
    
    /// <summary>
    /// Полученный мобильный бейдж для режима продукта
    /// </summary>
    public BadgeMobileDTO BadgeMobile => _getMobileBadgeLazy.Value;
}

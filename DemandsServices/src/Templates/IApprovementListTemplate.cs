namespace Demands.Services.Templates;

/// <summary>A printed approval sheet; implementations are registered as themselves.</summary>
public interface IApprovementListTemplate
{
}

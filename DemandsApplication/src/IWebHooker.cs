namespace Demands.Application;

/// <summary>Posts objects as JSON to the web hooks of outside systems.</summary>
public interface IWebHooker
{
}

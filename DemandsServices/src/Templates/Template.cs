namespace Demands.Services.Templates;

/// <summary>
/// Model of a rendered template (an e-mail, a printed form); the renderer looks the template up by
/// <see cref="Name"/>, the model class name unless a subclass says otherwise.
/// </summary>
public abstract class Template
{
    public virtual string Name => GetType().Name;
}

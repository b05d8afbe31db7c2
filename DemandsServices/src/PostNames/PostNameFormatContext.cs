using Demands.Core.Model.Organization;

namespace Demands.Services.PostNames;

/// <summary>What the post name rules work on: the appointment, the settings asked for and the result of the rule that applied.</summary>
public class PostNameFormatContext
{
    public PostNameFormatContext(Appointment appointment, PostNameFormatterSettings settings)
    {
        Appointment = appointment ?? throw new ArgumentNullException(nameof(appointment));
        Settings = settings ?? new PostNameFormatterSettings();
    }

    public Appointment Appointment { get; }

    public PostNameFormatterSettings Settings { get; }

    /// <summary>The formatted post name; set by the first rule that applies.</summary>
    public string Result { get; set; }

    public bool HasResult => Result != null;
}

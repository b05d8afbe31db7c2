/*
 * Settings for the Solo AI service: its base address and fake switch.
 */
using Solo.Toolbox.Configurations;

namespace Demands.Infrastructure.SoloAi;

public class SoloAiConfiguration : ICustomConfiguration
{
    public string ApiHost { get; set; }
    public bool UseFakes { get; set; }
}

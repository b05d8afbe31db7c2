/*
 * Settable data holder: server and client strings plus custom key-value pairs.
 */
namespace Demands.Web.Common;

public class PluginMeta
{
    public string Server { get; set; }
    public string Client { get; set; }
    public Dictionary<string, string> Custom { get; set; }
}

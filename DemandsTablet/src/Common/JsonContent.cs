using Newtonsoft.Json;
using System.Net.Http;
using System.Text;

namespace Demands.Tablet.Common
{
    /// <summary>
    /// Объект http контента, имеющего json тип
    /// </summary>
    internal sealed class JsonContent : StringContent
    {
        /// <summary>
        /// The object is serialized with default Newtonsoft settings, unlike the command settings
        /// that ignore nulls, and sent as UTF-8 JSON.
        /// </summary>
        internal JsonContent(object content) : base(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json")
        {
        }
    }
}

using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace Demands.Mobile.Common
{
    /// <summary> HTTP содержимое объектов, сериализуемых с помощью Json.Net </summary>
    internal sealed class JsonContent : StringContent
    {
        /// <summary> Создать экземпляр класса </summary>
        /// <param name="content"> Содержимое. Будет сериализовано с помощью Json.Net </param>
        internal JsonContent(object content) : base(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json")
        { }
    }
}

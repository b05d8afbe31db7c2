using Demands.Tablet.DTO;
using System.Threading.Tasks;

namespace Demands.Tablet.Services
{
    /// <summary>
    /// Сервис пользовательских данных API
    /// </summary>
    public class UserClientTabletService : ClientTabletService
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        internal UserClientTabletService(DemandsClientTabletService context) : base(context) { }

        /// <summary>
        /// Получить данные текущего пользователя
        /// </summary>
        public async Task<UserTabletDTO> Get()
        {
            // The returned DTO carries both the profile and the tabs available to the current
            // user.
            return await Context.SafeGetJsonAsync<UserTabletDTO>(requestUri: $"{nameof(UserClientTabletService)}/{nameof(Get)}");
        }
    }
}

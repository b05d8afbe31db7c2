/*
 * Fetches the employee list from the tablet API as one array through the shared client context.
 */
using Demands.Tablet.DTO.Employee;
using System.Threading.Tasks;

namespace Demands.Tablet.Services
{
    /// <summary>
    /// Сервис работы с оргструктурой
    /// </summary>
    public class OrgStructureClientTabletService : ClientTabletService
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        internal OrgStructureClientTabletService(DemandsClientTabletService context) : base(context) { }

        /// <summary>
        /// Получить список сотрудников
        /// </summary>
        public async Task<EmployeeTabletDTO[]> GetEmployees()
        {
            // The path is built from class and method names,
            // OrgStructureClientTabletService/GetEmployees, with no query string.
            string requestUri = $"{nameof(OrgStructureClientTabletService)}/{nameof(GetEmployees)}";
            // The response is deserialized straight into an array.
            return await Context.SafeGetJsonAsync<EmployeeTabletDTO[]>(requestUri);
        }
    }
}

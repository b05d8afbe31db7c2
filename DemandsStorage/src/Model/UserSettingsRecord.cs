/*
 * Holds an employee's settings as a single JSON string.
 */
using System;

namespace Demands.Storage.Model
{
    public class UserSettingsRecord : Record
    {
        public Guid EmployeeId { get; set; }
        public string ValueJson { get; set; }
    }
}

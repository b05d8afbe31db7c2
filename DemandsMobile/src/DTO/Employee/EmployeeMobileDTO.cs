/*
 * Carries an employee's id, name parts, email, gender, avatar URL and phone list.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Employee
{
    public class EmployeeMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public Gender Gender { get; set; }

        public string AvatarUrl { get; set; }

        /// <summary>
        /// Unlike the array defaults elsewhere, Phones has no initializer and stays null unless
        /// set.
        /// </summary>
        public List<string> Phones { get; set; }
    }
}

/*
 * A tab with id, name and a counter that may be null.
 */
using System;

namespace Demands.Mobile.DTO.User
{
    public class TabMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public int? Counter { get; set; }
    }
}

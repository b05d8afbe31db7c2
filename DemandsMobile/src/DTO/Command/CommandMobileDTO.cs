/*
 * Base for mobile commands that are not tied to a document, reporting its runtime class name as
 * RequestName.
 */
using System;
using Demands.Request;

namespace Demands.Mobile.DTO.Command
{
    public class CommandMobileDTO : MobileDTO, ICommandDTO
    {
        public string RequestName => GetType().Name;

        public Guid ProfileId { get; set; }
    }
}

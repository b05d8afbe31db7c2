/*
 * Extension methods that attach request-level properties to Serilog's IDiagnosticContext, each
 * naming its property after the method with "Set" removed, so renaming a method renames the logged
 * property.
 */
using System.Runtime.CompilerServices;
using Serilog;

namespace Demands.Web.Common
{
    public static class SerilogDiagnosticContextExtensions
    {
        /// <summary>
        /// Set the windows username
        /// </summary>
        public static void SetWindowsUserName(this IDiagnosticContext self, string name)
        {
            // nameof keeps the property name in step with the method: SetWindowsUserName yields
            // "WindowsUserName".
            self.Set(nameof(SetWindowsUserName).Replace("Set", ""), name);
        }

        /// <summary>
        /// Set the user name
        /// </summary>
        public static void SetUserName(this IDiagnosticContext self, string name)
        {
            self.Set(nameof(SetUserName).Replace("Set", ""), name);
        }

        /// <summary>
        /// Set the authentication type
        /// </summary>
        public static void SetAuthenticationType(this IDiagnosticContext self, string authenticationType)
        {
            self.Set(nameof(SetAuthenticationType).Replace("Set", ""), authenticationType);
        }

        /// <summary>
        /// Logs the impersonation level under "WindowsImpersonationLevel".
        /// </summary>
        public static void SetWindowsImpersonationLevel(this IDiagnosticContext self, string impersonationLevel)
        {
            self.Set(nameof(SetWindowsImpersonationLevel).Replace("Set", ""), impersonationLevel);
        }

        /// <summary>
        /// Stored under "CommandType", separate from the "Command" property written by SetCommand.
        /// </summary>
        public static void SetCommandType(this IDiagnosticContext self, string commandType)
        {
            self.Set(nameof(SetCommandType).Replace("Set", ""), commandType);
        }

        public static void SetClientApplication(this IDiagnosticContext self, Core.Model.WellKnownApplication value)
        {
            // The WellKnownApplication value is passed as is, so the sink decides how it is
            // rendered.
            self.Set(nameof(SetClientApplication).Replace("Set", ""), value);
        }

        public static void SetImpersonateId(this IDiagnosticContext self, string value)
        {
            self.Set(nameof(SetImpersonateId).Replace("Set", ""), value);
        }

        public static void SetDocumentId(this IDiagnosticContext self, Guid documentId)
        {
            self.Set(nameof(SetDocumentId).Replace("Set", ""), documentId);
        }

        public static void SetCommand(this IDiagnosticContext self, 
            object command)
        {
            // destructureObjects makes Serilog capture the command's properties as a structured
            // object instead of its ToString result.
            self.Set(nameof(SetCommand).Replace("Set", ""), command, destructureObjects: true);
        }

        public static void SetAttachmentId(this IDiagnosticContext self, Guid attachmentId)
        {
            self.Set(nameof(SetAttachmentId).Replace("Set", ""), attachmentId);
        }

        public static void SetIPAddress(this IDiagnosticContext self, string ipAddress)
        {
            // The property name becomes "IPAddress".
            self.Set(nameof(SetIPAddress).Replace("Set", ""), ipAddress);
        }
    }
}

using Demands.Tablet.DTO.Command;

namespace Demands.Tablet.DTO
{
    /// <summary>
    /// DTO команды, используемся с таблетках, если команда не поддерживается
    /// </summary>
    public class NotSupportedCommandTabletDTO : DocumentCommandTabletDTO
    {
        /// <summary>
        /// Имя типа неподдерживаемой команды
        /// </summary>
        public string CommandTypeName { get; }

        /// <summary>
        /// Создать экземпляр команды
        /// </summary>
        public static NotSupportedCommandTabletDTO Create(string typeName)
        {
            // The private constructor makes this factory the only way to create one;
            // ExecuteCommand refuses to send such a command.
            return new NotSupportedCommandTabletDTO(typeName);
        }

        private NotSupportedCommandTabletDTO(string commandTypeName)
        {
            CommandTypeName = commandTypeName;
        }
    }
}

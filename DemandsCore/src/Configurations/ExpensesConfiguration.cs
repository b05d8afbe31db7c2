using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations;

/// <summary>
/// Settings of expenses.
/// </summary>
public class ExpensesConfiguration : ICustomConfiguration
{
}

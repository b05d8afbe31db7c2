namespace Demands.Web;

/// <summary>
/// The server program: the plain Demands web application, started with the command-line arguments.
/// </summary>
public class Program : DemandsWebApplication
{
    public static void Main(string[] args) => new Program().Start(args);
}

/*
 * Supervisor web application, the entry registered through the symbol defined in
 * `ApplicationFactory`.
 */
namespace Shared
{
    public class Supervisor : WebApplication
    {
        public override string Name { get { return "Supervisor"; } }
        public override string Url { get { return "https://login.platform.fleet.example/?version=production"; } }
    }
}

/*
 * Messaging web application, defined only by its display name and start address.
 */
namespace Shared
{
    public class Messaging : WebApplication
    {
        public override string Name { get { return "Messaging"; } }
        public override string Url { get { return "https://messaging.fleet.example/messaging"; } }
    }
}

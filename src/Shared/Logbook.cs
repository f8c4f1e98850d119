/*
 * Logbook web application, defined only by its name and start address.
 */
namespace Shared
{
    public class Logbook : WebApplication
    {
        public override string Name { get { return "Logbook"; } }
        public override string Url { get { return "https://logbook-qa.fleet.example"; } }
    }
}

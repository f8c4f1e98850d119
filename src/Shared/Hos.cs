/*
 * Hours of Service web application, which overrides only its name and start address.
 */
namespace Shared
{
    public class Hos : WebApplication
    {
        public override string Name { get { return "Hours of Service"; } }
        public override string Url { get { return "https://hos.fleet.example/?standAlone=true"; } }
    }
}

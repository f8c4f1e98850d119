/*
 * UserAgent web application, defined only by its name and start address.
 */
namespace Shared
{
    public class UserAgent : WebApplication
    {
        public override string Name { get { return "UserAgent"; } }
        public override string Url { get { return "http://whatsmyuseragent.com"; } }
    }
}

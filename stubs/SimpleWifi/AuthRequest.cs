// Stand-in for the SimpleWifi library (see Wifi.cs): the credentials for connecting to an access
// point.
namespace SimpleWifi
{
    public class AuthRequest
    {
        private readonly AccessPoint _accessPoint;

        public AuthRequest(AccessPoint accessPoint)
        {
            _accessPoint = accessPoint;
        }

        public bool IsPasswordRequired
        {
            get { return _accessPoint.IsSecure; }
        }

        public string Password { get; set; }
    }
}

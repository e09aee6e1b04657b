using System;
using vc_cli;

namespace Example
{
    class Program
    {
        static void Main(string[] args)
        {
            util_cli.Logger.getInstance().debug("Example started with {0} arguments", new object[] { args.Length });

            HttpProxySetting proxy = new HttpProxySetting("proxy.example", 8080, true, "user", "secret", true);
            Console.WriteLine("proxy: {0}:{1} enabled={2} authentication={3} user={4}", proxy.getHost(), proxy.getPort(), proxy.isEnabled(), proxy.isAuthenticationEnabled(), proxy.getUsername());
            try
            {
                throw new HttpProxySetting.InvalidProxySettingException("port 0 is not valid");
            }
            catch (HttpProxySetting.InvalidProxySettingException e)
            {
                Console.WriteLine("refused proxy setting: " + e.Message);
            }
        }
    }
}

using System;
using vc_cli;

namespace Example
{
    // Prints what the session and the log upload tell it.
    class Printer : SessionListener, Session.GetUserNameCallback, Session.UploadLogFileCallback
    {
        public void onAuthSuccess() { Console.WriteLine("session: authenticated"); }
        public void onLogin() { Console.WriteLine("session: logged in"); }
        public void onLogout(string message) { Console.WriteLine("session: " + message); }
        public void onError(SessionException e) { Console.WriteLine("session error: " + e.Message); }
        public void onGetUserNameSuccess(string userName) { Console.WriteLine("user name: " + userName); }
        public void onProgress(int progress, int total) { Console.Write(" {0}/{1}", progress, total); }
        public void onFinished() { Console.WriteLine(" finished"); }
        public void onCanceled() { Console.WriteLine(" canceled"); }
    }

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

            Printer printer = new Printer();
            using (AuthClient authClient = new AuthClient())
            using (AuthToken token = authClient.authenticate("example-client", "example-secret", "alice", "password"))
            using (Session session = Session.getInstance())
            {
                Console.WriteLine("token: {0}, expires in {1} s", token.getTokenType(), token.getExpiresIn());
                try
                {
                    authClient.authenticate("example-client", "example-secret", "alice", "");
                }
                catch (AuthClient.AuthClientException e)
                {
                    Console.WriteLine("refused: {0} ({1})", e.getError(), e.Message);
                }

                session.addSessionListener(printer);
                session.login(token);
                Console.WriteLine("cid: " + session.getCid());
                session.getUserName(printer);
                Console.Write("session log upload:");
                session.uploadLogFile(printer);

                session.logout();
            }
        }
    }
}

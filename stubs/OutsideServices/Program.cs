// Stand-in for the outside services that the project's own client code calls: an SMTP relay (mail notices),
// Google Drive v3 / Gmail / Google OAuth, the Microsoft identity platform (OpenID discovery, JWKS, authorize,
// token, logout) and Graph mail, Box, BIM360 (Autodesk data management), and a plain REST store that receives what the chat service (Direct),
// webhook receivers, IWpro and MotionBoard Cloud clients send. It listens on 127.0.0.1 only, answers from
// what it was sent, and writes each request and mail it receives to <data>/received/ (one file each).
//   mono OutsideServices.exe [--http-port 8090] [--smtp-port 2525] [--data <folder>]
using System;
using System.IO;
using System.Threading;

namespace OutsideServices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int httpPort = 8090, smtpPort = 2525;
            string data = Path.Combine(Environment.CurrentDirectory, ".data", "outside-services");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--http-port": httpPort = int.Parse(args[i + 1]); break;
                    case "--smtp-port": smtpPort = int.Parse(args[i + 1]); break;
                    case "--data": data = Path.GetFullPath(args[i + 1]); break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }

            var recorder = new Recorder(data);
            var baseUrl = "http://127.0.0.1:" + httpPort;
            var signer = new TokenSigner(data);
            var http = new HttpStandIn(baseUrl, recorder, new IHandler[]
            {
                new OAuthStandIn(baseUrl, signer),
                new MailApiStandIn(recorder),
                new DriveStandIn(baseUrl),
                new BoxStandIn(),
                new Bim360StandIn(),
                new RestStore(),
            });
            var smtp = new SmtpStandIn(smtpPort, recorder);
            http.Start();
            smtp.Start();
            Console.WriteLine("outside services: http {0}/ smtp 127.0.0.1:{1} received {2}", baseUrl, smtpPort, recorder.Root);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

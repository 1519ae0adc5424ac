// Stand-in for the SMTP relay that the mail notices go through (System.Net.Mail.SmtpClient in 001's
// SmtpMailSender): a plain SMTP listener on 127.0.0.1 without TLS. It accepts EHLO/HELO, AUTH PLAIN, LOGIN and
// XOAUTH2 (the user is kept, the secret is not), MAIL FROM, RCPT TO, DATA, RSET, NOOP and QUIT, and keeps each
// message with its envelope in <data>/received/mail/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace OutsideServices
{
    public class SmtpStandIn
    {
        // one char per byte, so 8-bit message bytes are kept as sent
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private readonly TcpListener listener;
        private readonly Recorder recorder;

        public SmtpStandIn(int port, Recorder recorder)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.recorder = recorder;
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Session(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true, Name = "smtp" }.Start();
        }

        private void Session(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Latin1);
                var writer = new StreamWriter(stream, Latin1) { NewLine = "\r\n", AutoFlush = true };
                string from = null, authUser = null;
                var to = new List<string>();
                writer.WriteLine("220 127.0.0.1 ESMTP outside-services stand-in");
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var verb = line.Split(' ')[0].ToUpperInvariant();
                        var arg = line.Length > verb.Length ? line.Substring(verb.Length + 1).Trim() : "";
                        switch (verb)
                        {
                            case "EHLO":
                                writer.WriteLine("250-127.0.0.1 greets " + arg);
                                writer.WriteLine("250-8BITMIME");
                                writer.WriteLine("250-SIZE 52428800");
                                writer.WriteLine("250 AUTH PLAIN LOGIN XOAUTH2");
                                break;
                            case "HELO":
                                writer.WriteLine("250 127.0.0.1");
                                break;
                            case "AUTH":
                                authUser = Auth(arg, reader, writer);
                                writer.WriteLine(authUser != null ? "235 2.7.0 Authentication successful" : "535 5.7.8 Authentication credentials invalid");
                                break;
                            case "MAIL":
                                from = Address(arg);
                                to.Clear();
                                writer.WriteLine(from != null ? "250 2.1.0 OK" : "501 5.5.4 Syntax: MAIL FROM:<address>");
                                break;
                            case "RCPT":
                                var rcpt = Address(arg);
                                if (from == null) writer.WriteLine("503 5.5.1 MAIL first");
                                else if (rcpt == null) writer.WriteLine("501 5.5.4 Syntax: RCPT TO:<address>");
                                else { to.Add(rcpt); writer.WriteLine("250 2.1.5 OK"); }
                                break;
                            case "DATA":
                                if (to.Count == 0) { writer.WriteLine("503 5.5.1 RCPT first"); break; }
                                writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                                var message = new StringBuilder();
                                while ((line = reader.ReadLine()) != null && line != ".")
                                    message.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                                var file = recorder.SaveMail("smtp", authUser, from, to, Latin1.GetBytes(message.ToString()));
                                writer.WriteLine("250 2.0.0 OK queued as " + Path.GetFileNameWithoutExtension(file));
                                from = null;
                                to.Clear();
                                break;
                            case "RSET":
                                from = null;
                                to.Clear();
                                writer.WriteLine("250 2.0.0 OK");
                                break;
                            case "NOOP":
                                writer.WriteLine("250 2.0.0 OK");
                                break;
                            case "QUIT":
                                writer.WriteLine("221 2.0.0 Bye");
                                return;
                            case "STARTTLS":
                                writer.WriteLine("454 4.7.0 TLS not available");
                                break;
                            default:
                                writer.WriteLine("502 5.5.2 Command not recognized");
                                break;
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>The authenticated user name (any secret is accepted), or null on a malformed exchange.</summary>
        private static string Auth(string arg, StreamReader reader, StreamWriter writer)
        {
            var parts = arg.Split(' ');
            try
            {
                switch (parts[0].ToUpperInvariant())
                {
                    case "PLAIN":
                        var plain = parts.Length > 1 ? parts[1] : Ask(reader, writer, "");
                        var fields = Encoding.UTF8.GetString(Convert.FromBase64String(plain)).Split('\0');
                        return fields.Length == 3 && fields[1].Length > 0 ? fields[1] : null;
                    case "LOGIN":
                        var user = parts.Length > 1 ? parts[1] : Ask(reader, writer, "VXNlcm5hbWU6");
                        Ask(reader, writer, "UGFzc3dvcmQ6");
                        return Encoding.UTF8.GetString(Convert.FromBase64String(user));
                    case "XOAUTH2":
                        var xo = Encoding.UTF8.GetString(Convert.FromBase64String(parts.Length > 1 ? parts[1] : Ask(reader, writer, "")));
                        var m = Regex.Match(xo, "user=([^\u0001]*)\u0001auth=Bearer ([^\u0001]+)");
                        return m.Success ? m.Groups[1].Value : null;
                }
            }
            catch (FormatException)
            {
            }
            return null;
        }

        private static string Ask(StreamReader reader, StreamWriter writer, string challenge)
        {
            writer.WriteLine("334 " + challenge);
            return reader.ReadLine();
        }

        private static string Address(string arg)
        {
            var m = Regex.Match(arg, @"^(FROM|TO):\s*<([^>]*)>", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[2].Value : null;
        }
    }
}

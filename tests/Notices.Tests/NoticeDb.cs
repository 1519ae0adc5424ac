using System;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace Notices.Tests
{
    /// <summary>
    /// The CI database with a user (own mail address) and a report of its own, and the outside-services stand-in
    /// (stubs/OutsideServices, started here when it doesn't answer on 127.0.0.1:8090). The mail settings files that ship in
    /// SettingFiles/xml are stored in mst_mail as the updater does. Rows made here are removed at the end.
    /// </summary>
    public class NoticeDb : IDisposable
    {
        public static readonly string Top = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        public static readonly string Received = Path.Combine(Top, ".data/outside-services/received");
        public readonly string User = "n" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public string Address => User + "@example.test";
        public readonly int RepTopId = 900000000 + new Random().Next(99999999);
        public readonly ConnectionManager Cm;

        static NoticeDb()
        {
            bool up;
            try { using (new TcpClient("127.0.0.1", 8090)) up = true; } catch (SocketException) { up = false; }
            if (!up)
            {
                var start = Process.Start(new ProcessStartInfo("bash", Path.Combine(Top, "stubs/OutsideServices/start.sh")) { UseShellExecute = false });
                start.WaitForExit();
            }
        }

        public NoticeDb()
        {
            Cm = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString);
            Cm.GetConnection().Open();
            foreach (string file in Directory.GetFiles(Path.Combine(Top, "SettingFiles/xml"), "Mail*.xml"))
            {
                Exec("INSERT INTO mst_mail (mail_file_name, xml_data) VALUES (:p0, :p1) ON CONFLICT (mail_file_name) DO UPDATE SET xml_data = :p1",
                    Path.GetFileName(file), XElement.Load(file).ToString());
            }
            Exec("INSERT INTO mst_user (user_id, user_name, e_mail) VALUES (:p0, :p1, :p2)", User, "User " + User, Address);
            Exec("INSERT INTO rep_top (rep_top_id, rep_top_name, def_top_id, sys_regist_user, sys_update_user, sys_update_time) VALUES (:p0, :p1, 1, :p2, :p2, now())",
                RepTopId, "Report " + RepTopId, User);
        }

        public void Dispose()
        {
            Exec("DELETE FROM rep_top WHERE rep_top_id = :p0", RepTopId);
            Exec("DELETE FROM mst_user WHERE user_id = :p0", User);
            Exec("DELETE FROM conmas_mail_send_log WHERE ireporter_user = :p0", User);
            Exec("DELETE FROM log_iwpro_upload WHERE rep_top_id = :p0", RepTopId);
            Exec("DELETE FROM mst_external_linkage WHERE linkage_key IN ('direct', 'webhook', 'iwpro')");
            Cm.Dispose();
        }

        public int Exec(string sql, params object[] args) => Command(sql, args).ExecuteNonQuery();

        public object Scalar(string sql, params object[] args) => Command(sql, args).ExecuteScalar();

        private DbCommand Command(string sql, object[] args)
        {
            DbCommand com = DbFactory.CreateCommand();
            com.Connection = Cm.GetConnection();
            com.CommandText = sql;
            for (int i = 0; i < args.Length; i++) com.Parameters.Add(DbFactory.CreateParameter("p" + i, args[i]));
            return com;
        }

        /// <summary>Sets an outside-linkage row (direct, webhook, iwpro) for this test.</summary>
        public void Linkage(string key, XElement xml)
        {
            Exec("DELETE FROM mst_external_linkage WHERE linkage_key = :p0", key);
            Exec("INSERT INTO mst_external_linkage (linkage_key, xml_data) VALUES (:p0, :p1)", key, xml.ToString());
        }

        /// <summary>What the stand-in kept (kind "mail" or "http") that contains the text.</summary>
        public static string[] Arrived(string kind, string text)
        {
            string dir = Path.Combine(Received, kind);
            return Directory.Exists(dir)
                ? Directory.GetFiles(dir).Select(File.ReadAllText).Where(c => c.Contains(text)).ToArray()
                : new string[0];
        }
    }
}

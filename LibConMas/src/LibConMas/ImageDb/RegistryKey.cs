/*
 * Collects the string keys under which settings are stored and looked up: local database mode,
 * features, captions for ten report notes, image sizes, and the outgoing and incoming mail
 * settings. The class cannot be instantiated, so every key is reached through a static field such
 * as RegistryKey.MailSmtpPort.
 */
namespace LibConMas.ImageDb
{
    /// <summary>
    /// Shares its simple name with Microsoft.Win32.RegistryKey, so a file that imports both
    /// namespaces must qualify whichever one it means.
    /// </summary>
    public class RegistryKey
    {
        /// <summary>
        /// Private and empty so that no instance can be created; the class only carries the static
        /// key strings.
        /// </summary>
        private RegistryKey()
        {
        }

        /// <summary>
        /// These are static readonly rather than const, so other assemblies read the value at run
        /// time instead of copying it in when they are compiled.
        /// </summary>
        public static readonly string LocalDbMode = "LocalDbMode";
        public static readonly string Features = "Features";

        /// <summary>
        /// Ten caption keys numbered 0 to 9, the same numbering as Report.NotesCount (10) and the
        /// Note0 to Note9 elements that ReportFile reads and writes.
        /// </summary>
        public static readonly string BlankReportNote0Caption = "BlankReportNote0_Caption";
        public static readonly string BlankReportNote1Caption = "BlankReportNote1_Caption";
        public static readonly string BlankReportNote2Caption = "BlankReportNote2_Caption";
        public static readonly string BlankReportNote3Caption = "BlankReportNote3_Caption";
        public static readonly string BlankReportNote4Caption = "BlankReportNote4_Caption";
        public static readonly string BlankReportNote5Caption = "BlankReportNote5_Caption";
        public static readonly string BlankReportNote6Caption = "BlankReportNote6_Caption";
        public static readonly string BlankReportNote7Caption = "BlankReportNote7_Caption";
        public static readonly string BlankReportNote8Caption = "BlankReportNote8_Caption";
        public static readonly string BlankReportNote9Caption = "BlankReportNote9_Caption";
        public static readonly string SmallImageSize = "SmallImageSize";
        public static readonly string LargeImageSize = "LargeImageSize";

        // mail section
        public static readonly string MailEnabled        = "Mail/Enabled";
        /// <summary>
        /// Like MailEnabled above, each key here is a slash-separated path whose first part names
        /// the section. The ReceiveMail keys below use the same scheme with their own prefix.
        /// </summary>
        public static readonly string MailFrom           = "Mail/From";
        public static readonly string MailUseSsl         = "Mail/UseSsl";
        public static readonly string MailUseAuth        = "Mail/UseAuth";
        public static readonly string MailSmtpHostName   = "Mail/SmtpHostName";
        public static readonly string MailSmtpPort       = "Mail/SmtpPort";
        public static readonly string MailSmtpUserName   = "Mail/SmtpUserName";
        public static readonly string MailSmtpPassword   = "Mail/SmtpPassword";
        // receivemail section
        public static readonly string ReceiveMailEnabled    = "ReceiveMail/Enabled";
        /// <summary>
        /// Renaming a key string changes where the value is looked up, so settings stored under the
        /// old string are no longer found.
        /// </summary>
        public static readonly string ReceiveMailInterval   = "ReceiveMail/Interval";
        public static readonly string ReceiveMailUseSsl     = "ReceiveMail/UseSsl";
        public static readonly string ReceiveMailUseApop    = "ReceiveMail/UseApop";
        public static readonly string ReceiveMailPopHostName= "ReceiveMail/PopHostName";
        public static readonly string ReceiveMailPopPort    = "ReceiveMail/PopPort";
        public static readonly string ReceiveMailPopUserName= "ReceiveMail/PopUserName";
        public static readonly string ReceiveMailPopPassword= "ReceiveMail/PopPassword";
        public static readonly string ReceiveMailOutputFolder = "ReceiveMail/OutputFolder";

    }

}

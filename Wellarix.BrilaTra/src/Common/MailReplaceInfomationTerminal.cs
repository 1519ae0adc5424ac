namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// メール置換情報(端末)
    /// </summary>
    public class MailReplaceInfomationTerminal
    {
        public string term_id { get; set; }
        public string term_name { get; set; }
        public string term_remarks { get; set; }
        public string physical_id { get; set; }
        public string applicant { get; set; }
        public string applicant_name { get; set; }
        public string applicant_date { get; set; }
        public string applicant_comment { get; set; }
    }
}

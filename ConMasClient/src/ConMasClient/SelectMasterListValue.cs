/*
 * One row of the master table list in SelectMasterWindow, filled from the server's GetMasterList answer.
 */
using System.Collections.Generic;

namespace ConMasClient
{
	public class SelectMasterListValue
	{
		public bool Checked { get; set; }
		public bool SerchCheck { get; set; }
		public string Key { get; set; }
		public int MasterTableId { get; set; }
		public string MasterTableName { get; set; }
		public string MasterType { get; set; }
		public string MobileSave { get; set; }
		public string Expire { get; set; }
		public string RegistrationDate { get; set; }
		public string RegistrationUser { get; set; }
		public string LatestUpdateDate { get; set; }
		public string LatestUpdateUser { get; set; }
		public List<string> Labels { get; set; } = new List<string>();
		public List<string> Groups { get; set; } = new List<string>();
	}
}

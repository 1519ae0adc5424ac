/*
 * One custom master label from the server's GetCustomMasterLabel answer (SelectMasterWindow).
 */
namespace ConMasClient
{
	public class LocalLabel
	{
		public string labelId { get; set; }
		public string upperLabelId { get; set; }
		public string name { get; set; }
		public int iconId { get; set; }
		public string group { get; set; }
		public int displayNumber { get; set; }
	}
}

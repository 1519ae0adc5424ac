/*
 * One node of the label tree in SelectMasterWindow.
 */
namespace ConMasClient
{
	public class LabelTreeData
	{
		public string LabelId { get; set; }
		public string Name { get; set; }
		public int IconId { get; set; }
	}
}

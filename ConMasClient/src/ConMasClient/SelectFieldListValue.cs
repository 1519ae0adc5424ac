/*
 * One row of the field list in SelectMasterFieldWindow / SelectMasterGatewayFieldWindow.
 */
namespace ConMasClient
{
	public class SelectFieldListValue
	{
		public bool Checked { get; set; }
		public string FieldNo { get; set; }
		public string FieldName { get; set; }
	}
}

/*
 * Icon of the designer's own MessageBox.
 */
namespace ConMasClient.Common
{
	public enum MessageBoxIcon
	{
		None,
		Info,
		Warning,
		Error,
		Question,
	}
}

/*
 * Trimming of an imported image (ImportSource).
 */
namespace ConMasClient.Data
{
	public enum Trimming
	{
		None,
	}
}

/*
 * Two-value sort direction; Ascending is the default, zero value.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
	public enum SortingOrder
	{
		Ascending,
		Descending
	}
}

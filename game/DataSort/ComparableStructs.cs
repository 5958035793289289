/*
 * Defines pearl sort field ids, where DEFAULT and UID both equal 0, and a generic sort parameter
 * pairing a field with a descending flag.
 */
namespace DataSort
{
	public enum PearlField
	{
		DEFAULT = 0,
		UID = 0,
		TYPE = 1,
		GRADE = 2,
		EQUIP = 3,
		FAVORITE = 4,
		NEW = 5
	}
	public struct SortParam<T>
	{
		public T Field;

		public bool IsDESC;
	}
}

/*
 * Holds the date column format choices and the ascending or descending sort order.
 */
namespace DBConverter.Classes
{
    public enum DateFormat
    {
        None = 0,
        DateTime = 1,
        Date = 2,
        DateTime2 = 3,
    }

    public enum SortOrderEnum
    {
        ASC = 0,
        DESC = 1,
    }
}

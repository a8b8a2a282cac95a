/*
 * Lists three kinds of data error, numbered from zero.
 */
namespace DataErrors
{
    internal enum DataErrorKind
    {
        UnsupprotDataType = 0,
        UnsupportValue = 1,
        ValueOutOfRange = 2,
    }
}

/*
 * Enumerates five uint-backed file open-or-create modes, numbered one through five.
 */
namespace DORVODOR.CoreLib
{
    internal enum ECreationDisposition : uint
    {
        New = 1,
        CreateAlways = 2,
        OpenExisting = 3,
        OpenAlways = 4,
        TruncateExisting = 5,
    }
}

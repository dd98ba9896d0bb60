/*
 * Holds the product name as a shared, writable static string.
 */
using DORVODOR.NetExceptions;

namespace DORVODOR.CoreLib
{
    public static class ProductGlobalVariables
    {
        public static string DORVODOR_NAME = "DORVODOR";
    }
}

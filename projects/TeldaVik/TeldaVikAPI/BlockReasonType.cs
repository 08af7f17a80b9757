/*
 * Lists block outcomes as int values. No member sets its value, so each one takes its position
 * counted from zero, as the trailing comments record, and inserting a member renumbers all that
 * follow.
 */
using System.Json;
using System.Runtime.Serialization.Json;
using Microsoft.Win32;

namespace TeldaVik.TeldaVikAPI
{
    public enum BlockReasonType : int
    {
        BLOCK_UNDEFINED,							// 0
        BLOCK_NOT_NECESSARY,						// 1
        BLOCK_REASON_TELDAVIKAPI_0,					// 2
        BLOCK_REASON_TELDAVIKAPI_6,					// 3
        BLOCK_REASON_TELDAVIKAPI_12,					// 4
        BLOCK_REASON_TELDAVIKAPI_16,					// 5
        BLOCK_REASON_TELDAVIKAPI_18,					// 6
        BLOCK_REASON_TELDAVIKAPI_FORBIDDEN			// 7
    }
}

/*
 * Enumerates error kinds; Undefined has value zero, so it is the default.
 */
namespace TeldaVik.Qualatia.Api
{
    #region Response Implementation

    public enum ErrorCodeType
    {
        Undefined,
        IdNotFound,
        ParsingErrorResponse,
        DuplicateSku
	}
    #endregion
}

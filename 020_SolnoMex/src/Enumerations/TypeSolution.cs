/*
 * Numbered resolution choices, 0 through 7, taken by IErrorCode.SetResolution.
 */
namespace SolnoMex.Enumerations
{
	public enum TypeSolution : int
	{
		wbToResolve = 0,
		wbAccept = 1,
		wbReplace = 2,
		wbBlankRecord = 3,
		wbIgnore = 4,
		WbDontCopy = 5,
		wbEraseAll = 6,
		wbInformation = 7,
	}
}

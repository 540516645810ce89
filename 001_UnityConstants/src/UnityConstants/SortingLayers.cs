/*
 * Integer sorting layer identifiers, with Default at zero and one more value for UserInterface.
 */
namespace UnityConstants
{
	public static class SortingLayers
	{
		public const int  Default= 0;
		public const int UserInterface = 162521697;
	}
}

//values kept between scene loads
public static class ApplicationModel
{
	// Set before the menu scene loads to skip straight to the level select.
	public static bool pressPlay;
}

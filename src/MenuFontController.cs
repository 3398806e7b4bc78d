using UnityEngine;

public static class MenuFontController
{
	// Menu text size stepped by screen height, as the store's coin label is.
	public static int getFontSize () {
		if (Screen.height <= 520) {
			return 16;
		} else if (Screen.height <= 1200) {
			return 24;
		} else if (Screen.height <= 1700) {
			return 32;
		} else {
			return 48;
		}
	}
}

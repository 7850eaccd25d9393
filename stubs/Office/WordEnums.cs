// Stand-in of Word's enumerations (Microsoft.Office.Interop.Word): the members the code and the shipped configuration name.
namespace Microsoft.Office.Interop.Word {

	// Highlight colours; the configuration names them (e.g. "wdYellow"), parsed with Enum.Parse.
	public enum WdColorIndex {
		wdAuto = 0,
		wdBlack,
		wdBlue,
		wdTurquoise,
		wdBrightGreen,
		wdPink,
		wdRed,
		wdYellow,
		wdWhite,
		wdDarkBlue,
		wdTeal,
		wdGreen,
		wdViolet,
		wdDarkRed,
		wdDarkYellow,
		wdGray50,
		wdGray25
	}

	// Colours packed as R + G*256 + B*65536; "wdColor" + a WdColorIndex name without its "wd" gives its colour.
	public enum WdColor {
		wdColorAutomatic = -16777216,
		wdColorBlack = 0x000000,
		wdColorBlue = 0xFF0000,
		wdColorTurquoise = 0xFFFF00,
		wdColorBrightGreen = 0x00FF00,
		wdColorPink = 0xFF00FF,
		wdColorRed = 0x0000FF,
		wdColorYellow = 0x00FFFF,
		wdColorWhite = 0xFFFFFF,
		wdColorDarkBlue = 0x800000,
		wdColorTeal = 0x808000,
		wdColorGreen = 0x008000,
		wdColorViolet = 0x800080,
		wdColorDarkRed = 0x000080,
		wdColorDarkYellow = 0x008080,
		wdColorGray50 = 0x808080,
		wdColorGray25 = 0xC0C0C0
	}

	// The underline kinds the stand-in document carries.
	public enum WdUnderline {
		wdUnderlineNone = 0,
		wdUnderlineSingle,
		wdUnderlineDouble,
		wdUnderlineDotted,
		wdUnderlineThick,
		wdUnderlineWavy
	}

	public enum WdCollapseDirection {
		wdCollapseEnd = 0,
		wdCollapseStart = 1
	}

	public enum WdUnits {
		wdCharacter = 1,
		wdWord = 2
	}

	public enum WdCursorType {
		wdCursorWait,
		wdCursorNormal
	}

	public enum WdWindowState {
		wdWindowStateNormal,
		wdWindowStateMaximize,
		wdWindowStateMinimize
	}

	public enum WdProtectionType {
		wdAllowOnlyReading = 3
	}

	public enum WdWordDialog {
		wdDialogFileSaveAs = 84
	}

	public enum WdBuiltInProperty {
		wdPropertyTitle = 1,
		wdPropertySubject,
		wdPropertyAuthor,
		wdPropertyKeywords,
		wdPropertyComments,
		wdPropertyTemplate,
		wdPropertyLastAuthor,
		wdPropertyTimeCreated,
		wdPropertyCategory,
		wdPropertyFormat,
		wdPropertyManager,
		wdPropertyCompany
	}
}

/// <summary>
/// The kinds of sound a menu action can play: a click or a woosh.
/// </summary>
public enum MenuSoundType {
	Click,
	Woosh
}

// The languages of the game's text; the name is used in language file names.
public enum LANGUAGE
{
	ja = 0,
	en = 1,
}

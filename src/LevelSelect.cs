// The level being played and the location that the main menu opens at; the main menu (not part of this
// code) shows them.
public class LevelSelect
{
    static int _level;
    static int _location;

    static public int GetLevel() { return _level; }
    static public void SetLevel(int level) { _level = level; }
    static public int GetLocation() { return _location; }
    static public void SetLocation(int location) { _location = location; }
}

// What the main menu (not part of this code) sets and reads.
public class MainMenu
{
    static public bool is3G;
    static public bool openLevelSelect;
    static public bool showCup;
}

public class CONST
{
    public const bool IS_DEMO = false;
}

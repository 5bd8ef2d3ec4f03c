// The tutorial's steps and hint texts are level content that this code does not hold. With no step running,
// each action is allowed, nothing waits for a click, and the bodies below have nothing to act on.
public class Tutorial
{
    static public void Reset(int level) { }
    static public void ResetTutorial() { }
    static public void HideUnhide(bool show) { }
    static public void SetOrientation(bool horisontal) { }
    static public bool WaitForClick() { return false; }
    static public bool CanSetOrder() { return true; }
    static public bool CanSetOrder(int order) { return true; }
    static public bool CanSetChangeBomb(BOMB_TYPE type) { return true; }
    static public bool CanCloseBox(bool open) { return true; }
    static public bool CanExplode() { return true; }
    static public bool CanShowHeightPlane() { return true; }
    static public bool CanClear() { return true; }
    static public bool CanHelp(int page) { return true; }
}

// The clouds that a tutorial step would show.
public class HintCloudClass
{
    static public void RemoveAllInterface() { }
    static public void RemoveAll() { }
}

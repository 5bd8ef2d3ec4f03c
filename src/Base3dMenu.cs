using UnityEngine;
using System.Collections;

// Raycasts use 1 << layer. The box and the top bar share the first menu layer, and the setup box shares
// the setup layer with its ruler, so each has two names.
public enum BUTTON_LAYER
{
    NOTHING = 8, MENU_1 = 9, MENU_SETUP = 10, MENU_PAUSE = 11, MENU_END = 12,
    MENU_BOX = MENU_1, MENU_UP_CAMERA = MENU_1, MENU_CAMERA = MENU_SETUP, BOMB = MENU_SETUP
}
public enum MENU_MODE { DEFAULT, SETUP, VIEW, PAUSE, CLOSE_PAUSE, RESTORE, EXPLODE, END, END_LOOSE, CLOSE_END, CLOSE_END_LOOSE }
// Types 1 to 4 light bomb glows 0 to 3.
public enum BOMB_TYPE { DEFAULT = 0, NORMAL = 1, DOUBLE, SPECIAL, VACUUM }
public enum DM3D_ITEM { AEROBOMB, AEROBOMB3, AEROBOMB10 }

public abstract class Base3dMenu : MonoBehaviour
{
    protected int  _layer;
    protected bool _waiting;
    protected int  _fingerID = -1;

    public virtual void Awake() { }
    public virtual void Start() { }
    public virtual void Update() { }
    public virtual void OnDestroy() { }

    protected abstract IEnumerator ClickButton(GameObject btn);
    protected abstract IEnumerator ClickButton(string name);
    protected abstract IEnumerator ClickButton(string name, GameObject btn);
    protected abstract IEnumerator _UseAeroBombCallBack(bool result);
    public abstract IEnumerator WaitForDoubleClick(float time);

    /// <summary>
    /// Plays the clip at the speed given, from its end when the speed is negative, and returns its length.
    /// A forward or speed 0 play leaves the clip's time where it is.
    /// </summary>
    static public float PlayAnim(Animation anim, string clip, float speed = 1)
    {
        AnimationState state = anim[clip];
        state.speed = speed;
        if (speed < 0) state.time = state.length;
        anim.Play(clip);
        return state.length;
    }

    static public void SetLayerRecursively(GameObject obj, int layer)
    {
        obj.layer = layer;
        foreach (Transform child in obj.transform) SetLayerRecursively(child.gameObject, layer);
    }

    /// <summary>
    /// The position of a touch that began this frame, whose id is kept in _fingerID; else Vector2.zero.
    /// </summary>
    protected Vector2 IsClick()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase != TouchPhase.Began) continue;
            _fingerID = touch.fingerId;
            return touch.position;
        }
        return Vector2.zero;
    }
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The level: its beams are its children, each with a collider on layer 0. The player puts bombs on beams and
// sets them off; a bomb takes its beam out of the building. The collapse of what stood on a beam is the
// physics engine's and is not part of this code.
public class LevelGame : MonoBehaviour
{
    public const string SCENE = "02_game";
    const float SETTLE_TIME = 1;

    // Set by the scene: the bombs of each type (NORMAL to VACUUM), the heights to bring the building down to,
    // the longest delay and the two height planes.
    public int[] bombCounts;
    public float completeHeight, bonusHeight;
    public int maxDelay;
    public GameObject completePlane, bonusPlane;

    class Bomb
    {
        public BOMB_TYPE type;
        public int order;
    }

    int[] _counts;
    readonly Dictionary<Transform, Bomb> _bombs = new Dictionary<Transform, Bomb>();
    Transform _selected;
    BOMB_TYPE _type;
    int _order;
    bool _exploded;

    static public int GetLevelNumber() { return LevelSelect.GetLevel(); }
    public float GetLevelCompleteHeight() { return completeHeight; }
    public float GetLevelBonusHeight() { return bonusHeight; }

    IEnumerator Start()
    {
        _counts = (int[])bombCounts.Clone();
        // GameMenu's own Start hides its screens first.
        yield return null;
        GameMenu.SetBombCount(_counts);
        GameMenu.SetMode(MENU_MODE.DEFAULT);
    }

    // A tap on a beam opens its bomb setup; a double tap on the selected beam confirms it.
    void Update()
    {
        if (GameMenu.IsWaiting() || GameMenu.IsPause() || _exploded) return;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            RaycastHit hit;
            if (touch.phase != TouchPhase.Began || !Physics.Raycast(GameMenu.GetCamera().ScreenPointToRay(touch.position), out hit, 100f, 1)) continue;
            if (hit.transform.parent != transform) continue;
            if (_selected == null) SelectBeam(hit.transform);
            else if (hit.transform == _selected && touch.tapCount > 1) GameMenu.DoubleClick();
        }
    }

    void SelectBeam(Transform beam)
    {
        Bomb bomb;
        _bombs.TryGetValue(beam, out bomb);
        _selected = beam;
        _type = bomb != null ? bomb.type : BOMB_TYPE.DEFAULT;
        _order = bomb != null ? bomb.order : 0;
        CameraClass.SetTarget(beam);
        GameMenu.StartSetupBomb();
        GameMenu.InitBombDelay(_order, maxDelay);
        GameMenu.GlowBomb(_type);
    }

    // A type with none left is refused and the previous choice stays.
    public BOMB_TYPE SetChangeBomb(BOMB_TYPE type)
    {
        if (type != BOMB_TYPE.DEFAULT && _counts[(int)type - 1] < 1) Sound.SetBomb(false);
        else _type = type;
        return _type;
    }

    public void SetOrder(int order) { _order = order; }

    public void ConfirmSetupBomb()
    {
        if (_type == BOMB_TYPE.DEFAULT)
        {
            Sound.SetBomb(false);
            return;
        }
        TakeBomb(_selected);
        _bombs[_selected] = new Bomb { type = _type, order = _order };
        _counts[(int)_type - 1]--;
        GameMenu.SetBombCount(_counts);
        Sound.SetBomb(true);
        DeselectBeam();
        GameMenu.SetMode(MENU_MODE.VIEW);
    }

    // The beam's bomb, if it holds one, goes back to its count.
    void TakeBomb(Transform beam)
    {
        Bomb bomb;
        if (!_bombs.TryGetValue(beam, out bomb)) return;
        _counts[(int)bomb.type - 1]++;
        _bombs.Remove(beam);
    }

    public void DeselectBeam() { _selected = null; }

    public void RemoveAllBombs()
    {
        foreach (Transform beam in new List<Transform>(_bombs.Keys)) TakeBomb(beam);
        GameMenu.SetBombCount(_counts);
    }

    public void ExplodeLevel()
    {
        _exploded = true;
        StartCoroutine(Explode(new List<Transform>(_bombs.Keys)));
    }

    // The air strike takes out every beam at once.
    public IEnumerator ExplodeAeroBombLevel()
    {
        _exploded = true;
        List<Transform> beams = new List<Transform>();
        foreach (Transform beam in transform) beams.Add(beam);
        return Explode(beams);
    }

    // Each bomb goes off its delay in seconds after the start and takes its beam out (deactivated, so that a
    // retry brings it back), activating the zones under it. After a short settle the level ends.
    IEnumerator Explode(List<Transform> beams)
    {
        float start = Time.time;
        beams.Sort((a, b) => GetOrder(a).CompareTo(GetOrder(b)));
        foreach (Transform beam in beams)
        {
            while (Time.time - start < GetOrder(beam)) yield return null;
            beam.gameObject.active = false;
            ZoneClass.Activate(beam);
        }
        _bombs.Clear();
        yield return new WaitForSeconds(SETTLE_TIME);
        LevelEnd();
    }

    int GetOrder(Transform beam)
    {
        Bomb bomb;
        return _bombs.TryGetValue(beam, out bomb) ? bomb.order : 0;
    }

    // Complete when the building is at or below the complete height, every green zone is activated and no
    // red one. Completing gives a star and 1000 points, the bonus height another star and 1000 points, each
    // bomb left 100 points, and any bomb left the third star.
    void LevelEnd()
    {
        float height = HeightPlaneClass.GetValue();
        AcivatedStruct zones = ZoneClass.GetActivatedCount();
        bool complete = height <= completeHeight && zones.greenActivatedCount == zones.greenCount && zones.redActivatedCount == 0;
        bool bonus = height <= bonusHeight;
        int left = 0;
        foreach (int count in _counts) left += count;
        int score = complete ? 1000 + (bonus ? 1000 : 0) + 100 * left : 0;
        int stars = complete ? 1 + (bonus ? 1 : 0) + (left > 0 ? 1 : 0) : 0;
        GameMenu.LevelEnd(complete, PlayerProgressDemolition.AddLevelScore(LevelSelect.GetLevel(), score), stars);
    }

    public IEnumerator ShowHeightPlanes()
    {
        completePlane.active = bonusPlane.active = true;
        yield return new WaitForSeconds(3);
        completePlane.active = bonusPlane.active = false;
    }

    public void RetryLevel()
    {
        foreach (Transform beam in transform) beam.gameObject.active = true;
        ZoneClass.Reset();
        _bombs.Clear();
        _counts = (int[])bombCounts.Clone();
        GameMenu.SetBombCount(_counts);
        _selected = null;
        _type = BOMB_TYPE.DEFAULT;
        _order = 0;
        _exploded = false;
    }

    public void NextLevel()
    {
        LevelSelect.SetLevel(LevelSelect.GetLevel() + 1);
        GameMenu.Loading();
        Application.LoadLevel(SCENE);
    }
}

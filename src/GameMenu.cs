/*
 * Runs the in-level menu as one scene instance that the static methods reach through _gameMenu,
 * which Awake sets and OnDestroy clears. Each frame, Update tracks screen orientation, forces a
 * quality level, maps Escape to a button and raycasts taps against the current _layer. A tap on
 * RULE starts a drag that UpdateDelay turns into a bomb delay, stored as the time of the paused
 * rule animation; any other hit starts a ClickButton coroutine. ClickButton checks Tutorial, then
 * dispatches by layer and button name, often through _SetMode, which animates the box, pause, help
 * and end panels and sets _layer. The _waiting flag is held while a click or mode change runs, so
 * further menu input is ignored until it clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameMenu : Base3dMenu
{
    /// <summary>
    /// Singleton that all static members use; it is null before Awake and after OnDestroy, so those
    /// members need a live menu.
    /// </summary>
    static GameMenu _gameMenu;
    /// <summary>
    /// Exposes the horizontal shift computed in Awake from the screen aspect, which other objects
    /// can use to line up with the moved box.
    /// </summary>
    static public float GetOffset()
    {
        return _offset;
    }

    /// <summary>
    /// Level found in Awake by FindObjectOfType; every level call in this class goes through it, so
    /// the scene must contain a LevelGame.
    /// </summary>
    static LevelGame _level;
    /// <summary>
    /// Reset to true at the start of each Update and cleared whenever the menu consumes the tap, so
    /// the camera does not also react to it.
    /// </summary>
    static bool _canCameraUpdate = true;

    //Anim name
    static string[] AnimName = new string[]{ "menu_game_1", 
                                             "menu_game_2", 
                                             "menu_game_3", 
                                             "button_click", 
                                             "switcher_on", 
                                             "switcher_off", 
                                             "game_rule" };

    /// <summary>
    /// Opens the setup box asynchronously; the mode change runs as a coroutine on the singleton.
    /// </summary>
    static public void StartSetupBomb() { SetMode( MENU_MODE.SETUP ); }
    /// <summary>
    /// The rule animation is used as a value holder: it is played and then frozen with speed 0, and
    /// its time is set to the delay. For example, delay 3 parks both rule_hor and rule_ver at time
    /// 3 of "game_rule". maxDelay becomes the upper bound that UpdateDelay clamps drags to.
    /// </summary>
    static public void InitBombDelay(int delay, int maxDelay)
    {
        const int anim = 7;
        PlayAnim(_gameMenu.rule_hor.animation, anim, 1);
        _gameMenu.rule_hor.animation[AnimName[6]].speed = 0;
        _gameMenu.rule_hor.animation[AnimName[6]].time = delay;
        PlayAnim(_gameMenu.rule_ver.animation, anim, 1);
        _gameMenu.rule_ver.animation[AnimName[6]].speed = 0;
        _gameMenu.rule_ver.animation[AnimName[6]].time = delay;
        _gameMenu._maxDelay = maxDelay;
    }
    /// <summary>
    /// Forwards to the instance method so static callers can light the glow for the chosen bomb
    /// type.
    /// </summary>
    static public void GlowBomb(BOMB_TYPE type) { _gameMenu._GlowBomb( type ); }
    /// <summary>
    /// Starts the mode change as a coroutine on the singleton and returns before the animation
    /// finishes.
    /// </summary>
    static public void SetMode(MENU_MODE mode) { _gameMenu.StartCoroutine( _gameMenu._SetMode( mode ) ); }
    static public bool CanCameraUpdate() { return _canCameraUpdate; }

    /// <summary>
    /// Reports the menu as busy while a click or mode coroutine holds _waiting, or while the help
    /// or pause panel is active.
    /// </summary>
    static public bool IsWaiting()
    {
        bool value = _gameMenu._waiting;
        if (!value) value = _gameMenu.help.active;
        if (!value) value = _gameMenu.pause.active;
        return value;
    }
    /// <summary>
    /// Writes the first four counts into both orientation layouts; counts must hold at least four
    /// entries, and values show with no padding, for example 12 as "12".
    /// </summary>
    static public void SetBombCount(int[] counts)
    {
        for (int i = 0; i < 4; i++)
        {
            _gameMenu.bombCount_hor[i].text = counts[i].ToString("0");
            _gameMenu.bombCount_ver[i].text = counts[i].ToString("0");
        }
    }

    //End
    [System.NonSerialized] static int _lastScore;

    /// <summary>
    /// End panel for a completed level; its Animation is cached in endAnim by _SetOrientation.
    /// </summary>
    [HideInInspector] public GameObject end;
    Animation  endAnim;
    /// <summary>
    /// End panel for a failed level, animated with the "loose_1" clip.
    /// </summary>
    [HideInInspector] public GameObject endLoose;
    Animation  endLooseAnim;
    [HideInInspector] public MeshFilter next;
    [HideInInspector] public Mesh[] nextMeshes;
    public MeshFilter[] caption;
    public Mesh[] captionMeshes;
    [HideInInspector] public Renderer[] stars;
    [HideInInspector] public TextMesh[] scores;

    [HideInInspector] public Renderer grid;
    [HideInInspector] public Material[] gridMaterials;

    [HideInInspector] public Renderer[] symbols;
    [HideInInspector] public Material[] symbolMaterials;

    [HideInInspector] public TextMesh[] boxText;

    [HideInInspector] public MeshFilter twitter;
    [HideInInspector] public Mesh[] twitterMeshes;
    [HideInInspector] public MeshFilter facebook;
    [HideInInspector] public Mesh[] facebookMeshes;
    public GameObject SkipText;
    /// <summary>
    /// Fills the matching end panel and then switches mode, which waits up to three seconds or for
    /// a double tap before showing it. The caption meshes are picked by language: Russian shifts
    /// the index by 2, so captionMeshes holds two pairs. The method returns false on every path.
    /// </summary>
    static public bool LevelEnd(bool complete, int[] scores, int starCount)
    {
        _gameMenu.twitter.mesh = _gameMenu.twitterMeshes[1];
        _gameMenu.facebook.mesh = _gameMenu.facebookMeshes[1];

        _gameMenu.caption[0].mesh = _gameMenu.captionMeshes[0 + ( Localization.IsRussian() ? 2 : 0)];
        _gameMenu.caption[1].mesh = _gameMenu.captionMeshes[1 + ( Localization.IsRussian() ? 2 : 0)];
        if (complete)
        {
            // Since complete is true here, the ternary keeps only the first starCount of the three
            // stars on; starCount 2 shows stars 0 and 1.
            for (int i = 0; i < 3; i++) _gameMenu.stars[i].enabled = complete ? i < starCount : complete;
            // scores is read as [0] level score, [1] total and [2] best, so "Best" takes index 2
            // and "Total" takes index 1. Each is padded to seven digits, for example 4520 as
            // "0004520".
            Localization.SetTextMesh(_gameMenu.scores[0], Color.black, "Score: " + scores[0].ToString("0000000"), "Счет: " + scores[0].ToString("0000000") );
            Localization.SetTextMesh(_gameMenu.scores[1], Color.black, "Best: " + scores[2].ToString("0000000"), "Лучший: " + scores[2].ToString("0000000") );
            Localization.SetTextMesh(_gameMenu.scores[2], Color.black, "Total: " + scores[1].ToString("0000000"), "Всего: " + scores[1].ToString("0000000") );
            if (scores[0] > 0) _lastScore = scores[1];
            else _lastScore = 0;
            SetMode(MENU_MODE.END);
        }
        else
        {
            // Compares the final height with the level's two thresholds: at or below the bonus
            // height gives grid material 2 and shows symbol 3; at or below the complete height
            // gives material 1; anything above gives material 0.
            if (HeightPlaneClass.GetValue() <= _level.GetLevelBonusHeight())
            {
                _gameMenu.grid.material = _gameMenu.gridMaterials[2];
                _gameMenu.symbols[3].enabled = true;
                _gameMenu.symbols[2].material = _gameMenu.symbolMaterials[1];
            }
            else
                if (HeightPlaneClass.GetValue() <= _level.GetLevelCompleteHeight())
                {
                    _gameMenu.grid.material = _gameMenu.gridMaterials[1];
                    _gameMenu.symbols[3].enabled = false;
                    _gameMenu.symbols[2].material = _gameMenu.symbolMaterials[1];
                }
                else
                {
                    _gameMenu.grid.material = _gameMenu.gridMaterials[0];
                    _gameMenu.symbols[3].enabled = false;
                    _gameMenu.symbols[2].material = _gameMenu.symbolMaterials[0];
                }
            // Green zones count as done when all of them are activated, and red zones count as
            // done when none are; each symbol switches to material 1 in that case.
            AcivatedStruct acivatedStruct = ZoneClass.GetActivatedCount();
            _gameMenu.boxText[0].text = acivatedStruct.greenActivatedCount + "/" + acivatedStruct.greenCount;
            _gameMenu.symbols[0].material = _gameMenu.symbolMaterials[ acivatedStruct.greenActivatedCount == acivatedStruct.greenCount ? 1 : 0];
            _gameMenu.boxText[1].text = acivatedStruct.redActivatedCount + "/" + acivatedStruct.redCount;
            _gameMenu.symbols[1].material = _gameMenu.symbolMaterials[ acivatedStruct.redActivatedCount == 0 ? 1 : 0];
            SetMode(MENU_MODE.END_LOOSE);
        }
        return false;
    }
    /// <summary>
    /// Only the delay rule of the current orientation is put on the BOMB layer. For levels 0 to 2
    /// both rules stay on NOTHING, which hides them from the menu camera and from raycasts.
    /// </summary>
    void SetDelayVisibility()
    {
        if (_isCurrentOrientationHorisontal)
        {
            SetLayerRecursively( delay_hor, LevelGame.GetLevelNumber() < 3 ? (int)BUTTON_LAYER.NOTHING : (int)BUTTON_LAYER.BOMB);
            SetLayerRecursively( delay_ver, (int)BUTTON_LAYER.NOTHING);
        }
        else
        {
            SetLayerRecursively( delay_hor, (int)BUTTON_LAYER.NOTHING);
            SetLayerRecursively( delay_ver, LevelGame.GetLevelNumber() < 3 ? (int)BUTTON_LAYER.NOTHING : (int)BUTTON_LAYER.BOMB);
        }
    }

    //pause
    [HideInInspector] public GameObject pause;
    /// <summary>
    /// Cached in _SetOrientation, which Start runs, so the show/hide coroutines rely on Start
    /// having run.
    /// </summary>
    Animation pauseAnim;

    [HideInInspector] public GameObject[] loading;

    [HideInInspector] public GameObject help;
    [HideInInspector] public MeshFilter[] buttonHelp;
    [HideInInspector] public Mesh[] buttonHelpMeshes;
    [HideInInspector] public MeshFilter infoHelp;
    [HideInInspector] public Mesh[] infoHelpMeshes;
    [HideInInspector] public GameObject continueText;
    Animation helpAnim;

    /// <summary>
    /// Screen coordinate along the drag axis where the current rule drag was last sampled; 0 means
    /// no drag is in progress, and both Update and UpdateDelay test for that.
    /// </summary>
    float _startPos = 0;
    /// <summary>
    /// Upper clamp for the dragged delay, set by InitBombDelay.
    /// </summary>
    int   _maxDelay;

    bool _isCurrentOrientationHorisontal = true;
    ScreenOrientation _newOrientation = ScreenOrientation.LandscapeLeft;

    /// <summary>
    /// Runs only when RotateScreen4.isHorisontal differs from the cached flag. It then moves each
    /// layout pair between a camera layer and NOTHING, so only one copy renders and receives
    /// raycasts.
    /// </summary>
    void _SetOrientation()
    {
        if (_isCurrentOrientationHorisontal == RotateScreen4.isHorisontal) return;
        _isCurrentOrientationHorisontal = RotateScreen4.isHorisontal;

        if (_isCurrentOrientationHorisontal)
        {
            SetLayerRecursively(box_hor, (int)BUTTON_LAYER.MENU_CAMERA);
            SetLayerRecursively(box_ver, (int)BUTTON_LAYER.NOTHING);

            SetLayerRecursively(boxUp_hor, (int)BUTTON_LAYER.MENU_UP_CAMERA);
            SetLayerRecursively(boxUp_ver, (int)BUTTON_LAYER.NOTHING);

            SetLayerRecursively(loading[0], (int)BUTTON_LAYER.MENU_CAMERA);
            SetLayerRecursively(loading[1], (int)BUTTON_LAYER.NOTHING);
            // Landscape uses a fixed vertical field of view.
            camera.fieldOfView = 41.5f;
        }
        else
        {
            SetLayerRecursively(box_hor, (int)BUTTON_LAYER.NOTHING);
            SetLayerRecursively(box_ver, (int)BUTTON_LAYER.MENU_CAMERA);

            SetLayerRecursively(boxUp_hor, (int)BUTTON_LAYER.NOTHING);
            SetLayerRecursively(boxUp_ver, (int)BUTTON_LAYER.MENU_UP_CAMERA);

            SetLayerRecursively(loading[0], (int)BUTTON_LAYER.NOTHING);
            SetLayerRecursively(loading[1], (int)BUTTON_LAYER.MENU_CAMERA);

            // Portrait folds the aspect to at most 1 and divides the tangent by it, so narrower
            // screens get a wider view. For example, aspect 0.5 doubles the tangent before atan.
            float aspect = camera.aspect;
            if (aspect > 1) aspect = 1 / aspect;

            camera.fieldOfView =  2 * Mathf.Atan( Mathf.Tan(0.36215582f)  / aspect ) * Mathf.Rad2Deg;
        }

        // Re-applies the delay-rule layers, because they depend on the new orientation as well as
        // the level.
        SetDelayVisibility();

        // The animation references are refreshed on every orientation change, and the first change
        // comes from Start.
        pauseAnim   = pause.animation;
        endAnim     = end.animation;
        endLooseAnim = endLoose.animation;
        helpAnim    = help.animation;
        Tutorial.SetOrientation(_isCurrentOrientationHorisontal);
    }



    [HideInInspector] public GameObject box_hor;
    [HideInInspector] public GameObject box_ver;

    [HideInInspector] public GameObject boxUp_hor;
    [HideInInspector] public GameObject boxUp_ver;

    [HideInInspector] public GameObject delay_hor;
    [HideInInspector] public GameObject delay_ver;

    [HideInInspector] public GameObject rule_hor;
    [HideInInspector] public GameObject rule_ver;

    /// <summary>
    /// Horizontal adjustment computed once in Awake and read through GetOffset.
    /// </summary>
    [System.NonSerialized] static float _offset;

    [HideInInspector] public GameObject[] bombGlows_hor;
    [HideInInspector] public GameObject[] bombGlows_ver;

    [HideInInspector] public TextMesh[] bombCount_hor;
    [HideInInspector] public TextMesh[] bombCount_ver;

    public GameObject aerobombButton;
    public AeroBombNumber aeroBombNumber;
    public GameObject aeroBombPrompt;
    /// <summary>
    /// Last type passed to _GlowBomb; closing the box re-applies it so the glow survives the setup
    /// panel being hidden.
    /// </summary>
    BOMB_TYPE _oldBombType;
    bool _waitingForEnd;

    /// <summary>
    /// Clears the static references so a later scene does not reach this destroyed menu or its
    /// level.
    /// </summary>
    public override void OnDestroy()
    {
        _canCameraUpdate = true;
        _gameMenu = null;
        _level = null;
    }
    /// <summary>
    /// Registers the singleton before any static call can use it, and parks both rules at the start
    /// of "game_rule" with speed 0.
    /// </summary>
    public override void Awake()
    {
        const int anim = 7;
        _canCameraUpdate = true;
        _gameMenu = this;

        _level = (LevelGame)FindObjectOfType( typeof(LevelGame) );
        PlayAnim(_gameMenu.rule_hor.animation, anim, 0);
        PlayAnim(_gameMenu.rule_ver.animation, anim, 0);

        // The folded aspect is always at most 1, and the quadratic gives the box offset. At aspect
        // 2/3 the first factor is 0, so the offset is 0. At 0.75 the factors are 0.02 and -1.195,
        // so the offset is about 0.024. At 0.5625 it is about -0.033.
        float aspect = camera.aspect;
        if (aspect > 1) aspect = 1 / aspect;
        _offset = -(0.24f * aspect - 0.16f) * (0.74f * aspect - 1.75f);
        // The horizontal box moves along x by minus the offset, and the vertical box moves along y
        // by plus the offset.
        box_hor.transform.position = new Vector3(box_hor.transform.position.x - _offset, box_hor.transform.position.y, box_hor.transform.position.z);
        box_ver.transform.position = new Vector3(box_ver.transform.position.x, box_ver.transform.position.y + _offset, box_ver.transform.position.z);

        const float X = -0.252f;
        // The aerobomb button uses a fixed base x and 1.3 times the offset, so it shifts a little
        // further than the box.
        aerobombButton.transform.position = new Vector3(X + _offset * 1.3f, aerobombButton.transform.position.y, aerobombButton.transform.position.z);
        continueText.active = false;

        Localization.SetTextMesh((TextMesh)loading[0].GetComponent(typeof(TextMesh)), "ЗАГРУЗКА...");
        Localization.SetTextMesh((TextMesh)loading[1].GetComponent(typeof(TextMesh)), "ЗАГРУЗКА...");


        HintCloudClass.RemoveAllInterface();
        HintCloudClass.RemoveAll();
        // On screens whose longer side exceeds 1000 pixels, the children of the portrait loading
        // object are stretched to a y scale of 4.6.
        if ( Mathf.Max(Screen.width, Screen.height) > 1000)
        {
            foreach (Transform child in loading[1].transform)
            {
                child.localScale = new Vector3(child.localScale.x, 4.6f, child.localScale.z);
            }
        }

        _startPos = 0;

        SkipText.active = false;
        // Without aerobomb access the button is destroyed. Later code tests aerobombButton for
        // truth, which Unity reports as false for a destroyed object, so those show/hide calls are
        // skipped.
        if (!PlayerProgressDemolition.IsAerobombAvailable())
            Object.Destroy(aerobombButton);
        else
            aerobombButton.SetActiveRecursively(false);
        aeroBombPrompt.SetActiveRecursively(false);
    }
    /// <summary>
    /// Returns null instead of throwing when no menu exists.
    /// </summary>
    static public Camera GetCamera() { return _gameMenu ? _gameMenu.camera : null;  }
    /// <summary>
    /// Hides every panel and then inverts the cached orientation flag, so _SetOrientation cannot
    /// take its early return and applies the layers on the first frame.
    /// </summary>
    public override void Start()
    {
        box_ver.SetActiveRecursively(false);
        box_hor.SetActiveRecursively(false);
        delay_ver.SetActiveRecursively(false);
        delay_hor.SetActiveRecursively(false);
        pause.SetActiveRecursively(false);
        end.SetActiveRecursively(false);
        endLoose.SetActiveRecursively(false);
        help.SetActiveRecursively(false);

        _isCurrentOrientationHorisontal = !RotateScreen4.isHorisontal;
        _SetOrientation();
    }
    public override void Update()
    {
        _SetOrientation();

        // Forces QualityLevel.Simple or, when MainMenu.is3G is set, Fastest; it writes only when
        // the level differs.
        if (!MainMenu.is3G)
        {
            if (QualitySettings.currentLevel != QualityLevel.Simple) QualitySettings.currentLevel = QualityLevel.Simple;
        } else
            if (QualitySettings.currentLevel != QualityLevel.Fastest) QualitySettings.currentLevel =  QualityLevel.Fastest;
        

        _canCameraUpdate = true;
        // While a click or mode change is running, or the camera blocks menu clicks, only the
        // delay drag and the camera are updated.
        if (_waiting || !CameraClass.CanClickMenuItem() )
        {
            UpdateDelay();
            CameraClass.UpdateCam();
            return;
        }
        // Escape is turned into the button of the current layer. In pause it closes the purchase
        // prompt first, then help, and otherwise resumes.
        if ( Input.GetKeyDown( KeyCode.Escape ) )
        {
            switch (_layer)
            {
                case (int)BUTTON_LAYER.MENU_BOX   : StartCoroutine( ClickButton("BUTTON_PAUSE")); break;
                case (int)BUTTON_LAYER.MENU_SETUP : StartCoroutine( ClickButton("BUTTON_OFF"));   break;
                case (int)BUTTON_LAYER.MENU_PAUSE :
                    if (aeroBombPrompt.active) StartCoroutine(ClickButton("PURCHASE_BOMB_NO"));
                    else
                    if (help.active) StartCoroutine( ClickButton("BUTTON_CLOSE") );
                    else StartCoroutine( ClickButton("BUTTON_RESUME") );   
                    break;
                case (int)BUTTON_LAYER.MENU_END   : StartCoroutine( ClickButton("BUTTON_MENU")); break;
            }
        }
        // A new tap is looked for only when no rule drag is active. A zero vector from IsClick
        // counts as no tap.
        if (_startPos == 0)
        {
            Vector2 pos = IsClick();
            if (pos == Vector2.zero)
            {
                CameraClass.UpdateCam();
                UpdateDelay();
                return;
            }
            // While Tutorial waits for a click, the tap is consumed here and never raycast.
            if ( Tutorial.WaitForClick() )
            {
                _canCameraUpdate = false;
            }
            else
            {
                RaycastHit hit = new RaycastHit();
                // The raycast hits only the current menu layer; masking with 0x1f keeps the shift
                // within Unity's 32 layers.
                if (Physics.Raycast(camera.ScreenPointToRay(pos), out hit, 100f, 1 << (_layer & 0x1f)))
                {
                    if (hit.transform.name == "RULE")
                    {
                        if (Tutorial.CanSetOrder() )
                        {
                            // A drag starts at the tap's x in landscape or its y in portrait. A
                            // later frame can only take it over if the tracked finger id matches.
                            _startPos = _isCurrentOrientationHorisontal ? pos.x : pos.y;
                            _canCameraUpdate = false;
                        }
                    }
                    else
                        if (hit.transform.gameObject)
                        {
                            StartCoroutine( ClickButton(hit.transform.gameObject) );
                            _canCameraUpdate = false;
                        }
                }
            }
        }
        UpdateDelay();
        CameraClass.UpdateCam();
    }
    /// <summary>
    /// Moves the rule animation time by the tracked finger's travel along the drag axis. The result
    /// is clamped to between 1 (or 0 when _maxDelay is 0 or less) and _maxDelay, then written to
    /// both rules. When the finger lifts, PressEnd snaps the value.
    /// </summary>
    void UpdateDelay()
    {
        if (_startPos == 0) return;
        _canCameraUpdate = false;
        float pos = _startPos;
        bool wasTake = false;


        if (!Tutorial.CanSetOrder()) Debug.Log("cant set order");
        else
        {
            int count = Input.touchCount;
            for (int i = 0; i < count; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (_fingerID == touch.fingerId)
                {
                    // A moving or resting finger updates the position, and lifting or cancelling
                    // ends the drag and clears the finger id.
                    if ((touch.phase == TouchPhase.Moved ) || (touch.phase == TouchPhase.Stationary))
                        pos = _isCurrentOrientationHorisontal ? touch.position.x : touch.position.y;
                    if ((touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled))
                    {
                        wasTake = true;
                        _fingerID = -1;
                    }
                }
            }

            const float COMP = 10;

            // Ten units of delay per full screen span along the drag axis, and dragging forward
            // lowers the delay. For example, with Screen.height 640 in landscape, moving 64 pixels
            // right subtracts 1.
            float newTime = _gameMenu.rule_hor.animation[AnimName[6]].time - COMP * (pos - _startPos) / (_isCurrentOrientationHorisontal ? Screen.height : Screen.width);
            newTime = Mathf.Clamp(newTime, (_maxDelay <= 0) ? 0 : 1, _maxDelay);
            _gameMenu.rule_hor.animation[AnimName[6]].time = _gameMenu.rule_ver.animation[AnimName[6]].time = newTime;
            _startPos = pos;
            if (wasTake) StartCoroutine(PressEnd(newTime));
        }
    }
    /// <summary>
    /// Rounds the delay and gives both rules a speed that covers the gap in 0.1 s. For example, 2.3
    /// rounds to 2 with speed -3, so 0.1 s moves the time by -0.3. It then sets the exact value and
    /// freezes the rules.
    /// </summary>
    IEnumerator PressEnd(float newTime)
    {
        const int anim = 7;

        float nearestTime = Mathf.Round(newTime);
        _gameMenu.rule_hor.animation[AnimName[6]].speed = _gameMenu.rule_ver.animation[AnimName[6]].speed = (nearestTime - newTime)/0.1f;
        if (_maxDelay > 1) Sound.DelayBomb();
        // The level gets the rounded delay before the short settle animation ends.
        _level.SetOrder((int)nearestTime);
        yield return new WaitForSeconds(0.1f);
        _gameMenu.rule_hor.animation[AnimName[6]].time = _gameMenu.rule_ver.animation[AnimName[6]].time = nearestTime;

        PlayAnim(_gameMenu.rule_hor.animation, anim, 0);
        PlayAnim(_gameMenu.rule_ver.animation, anim, 0);
        // Clearing _startPos ends the drag only after the settle, so no new drag can start during
        // it.
        _startPos = 0;
        Tutorial.CanSetOrder((int)nearestTime);
    }


    /// <summary>
    /// Each tutorial check can drop the press before any click animation, sound or _waiting change.
    /// The help buttons pass their page number, BUTTON_HELP passes -1 and BUTTON_CLOSE passes 0.
    /// </summary>
    protected override  IEnumerator ClickButton(GameObject btn)
    {
        string name = btn.name;
        if (_lastScore <= 0 && (name == "BUTTON_FACEBOOK" || name == "BUTTON_TWITTER")) yield break;
        if (name == "BUTTON_FACEBOOK" || name == "BUTTON_TWITTER") yield break;
        if (name == "BUTTON_BOOM" && !Tutorial.CanExplode()) yield break;
        if (name == "BUTTON_VIEW" && !Tutorial.CanShowHeightPlane()) yield break;
        if (name == "BUTTON_CLEAR" && !Tutorial.CanClear()) yield break;
        if (name == "BUTTON_HELP" && !Tutorial.CanHelp(-1)) yield break;
        if (name == "BUTTON_HELP_1" && !Tutorial.CanHelp(1)) yield break;
        if (name == "BUTTON_HELP_2" && !Tutorial.CanHelp(2)) yield break;
        if (name == "BUTTON_HELP_3" && !Tutorial.CanHelp(3)) yield break;
        if (name == "BUTTON_CLOSE" && !Tutorial.CanHelp(0)) yield break;

        yield return StartCoroutine(ClickButton(name, btn));
    }
    /// <summary>
    /// Confirms the setup through BUTTON_ON with no button object, so no switch animation plays.
    /// </summary>
    static public void DoubleClick() { _gameMenu.StartCoroutine(_gameMenu.ClickButton("BUTTON_ON")); }
    protected override  IEnumerator ClickButton(string name)
    {
        yield return StartCoroutine(ClickButton(name, null));
    }
    /// <summary>
    /// Result of an aerobomb use or purchase. On failure it reopens the default menu and shows the
    /// tutorial again. On success it clears placed bombs and starts the aerobomb explosion on the
    /// level.
    /// </summary>
    protected override IEnumerator _UseAeroBombCallBack(bool result)
    {
        aeroBombNumber.SetNumber();
        Debug.Log("UseAeroBombCallBack " + result);
        if (!result)
        {
            yield return StartCoroutine(_SetMode(MENU_MODE.DEFAULT));
            Tutorial.HideUnhide(true);
        }
        else
        {
            _level.RemoveAllBombs();
            _level.StartCoroutine(_level.ExplodeAeroBombLevel());
            _waitingForEnd = true;
        }
    }
    /// <summary>
    /// Callback handed to PlayerProgressDemolition.UseAerobomb; it runs the coroutine on the
    /// singleton.
    /// </summary>
    void UseAeroBombCallBack(bool result)
    {
        _gameMenu.StartCoroutine(_gameMenu._UseAeroBombCallBack(result));
    }
    /// <summary>
    /// Plays "button_click" and waits half its returned length, then plays the button's sound if
    /// sound is on. The _waiting check stops a second press while one is being handled. Dispatch
    /// depends on both the current layer and the button name.
    /// </summary>
    protected override IEnumerator ClickButton(string name, GameObject btn)
    {
        Animation anim = null;
        if (btn) anim = btn.animation;
        if (anim) yield return new WaitForSeconds(PlayAnim( anim, 4) * 0.5f);
        if (SoundMusic.IsOnSound())
            if (btn && btn.audio) btn.audio.Play();
        if (_waiting) yield break;
        _waiting = true;
        // menu
        switch (_layer)
        {
            case (int)BUTTON_LAYER.MENU_1:
                {
                    switch (name)
                    {
                        case "AERO_BOMB":
                            {
                                // With no aerobombs left, the box is hidden and the purchase
                                // prompt opens on the pause layer; otherwise one bomb is used
                                // right away.
                                Tutorial.ResetTutorial();
                                if (PlayerProgressDemolition.GetAerobombCount() < 1)
                                {
                                    // EXPLODE mode sets _layer to 0, so the pause layer is set
                                    // again after it; this lets the prompt's buttons be hit and
                                    // Escape reach PURCHASE_BOMB_NO.
                                    _gameMenu._layer = (int)BUTTON_LAYER.MENU_PAUSE;
                                    yield return StartCoroutine(_SetMode(MENU_MODE.EXPLODE));
                                    aeroBombPrompt.SetActiveRecursively(true);
                                    _gameMenu._layer = (int)BUTTON_LAYER.MENU_PAUSE;
                                }
                                else
                                {
                                    CameraClass.SetTarget(null);

                                    _gameMenu._layer = (int)BUTTON_LAYER.MENU_PAUSE;
                                    yield return StartCoroutine(_SetMode(MENU_MODE.EXPLODE));
                                    _gameMenu._layer = (int)BUTTON_LAYER.MENU_PAUSE;
                                    Tutorial.HideUnhide(false);
                                    PlayerProgressDemolition.UseAerobomb();
                                    UseAeroBombCallBack(true);
                                }
                                break;
                            }

                        case "BUTTON_PAUSE":
                            {
                                Tutorial.HideUnhide(false);
                                yield return StartCoroutine(_SetMode(MENU_MODE.PAUSE));
                                break;
                            }
                        case "BUTTON_HELP":
                            {
                                // The help panel's buttons sit on the pause layer, and Escape
                                // there closes help while it is active.
                                _layer = (int)BUTTON_LAYER.MENU_PAUSE;
                                yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideBox(false));
                                yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideHelp(true));
                                _layer = (int)BUTTON_LAYER.MENU_PAUSE;
                                break;
                            }
                        case "BUTTON_VIEW":
                            _level.StartCoroutine(_level.ShowHeightPlanes());
                            break;
                        case "BUTTON_CLEAR":
                            _level.RemoveAllBombs();
                            break;
                        case "BUTTON_BOOM":
                            {
                                CameraClass.SetTarget(null);
                                _level.ExplodeLevel();
                                _waitingForEnd = true;
                                yield return StartCoroutine(_SetMode(MENU_MODE.EXPLODE));
                                break;
                            }
                    }
                    break;
                }
            case (int)BUTTON_LAYER.MENU_SETUP:
                {
                    switch (name)
                    {
                        case "BUTTON_ON":
                            {
                                _level.ConfirmSetupBomb();
                                if (btn)
                                {
                                    // The switch animation sits on the parent of the pressed
                                    // button; clip 5 is "switcher_on".
                                    anim = btn.transform.parent.animation;
                                    yield return new WaitForSeconds(PlayAnim( anim, 5) * 0.5f);
                                }
                                break;
                            }
                        case "BUTTON_OFF":
                            {
                                // Cancelling resets the bomb to DEFAULT, the delay to 0 with no
                                // range, and deselects the beam before closing the box.
                                if (Tutorial.CanCloseBox(false))
                                {
                                    GlowBomb(_level.SetChangeBomb(BOMB_TYPE.DEFAULT));
                                    InitBombDelay(0, 0);
                                    _level.DeselectBeam();
                                    if (btn)
                                    {
                                        anim = btn.transform.parent.animation;
                                        yield return new WaitForSeconds(PlayAnim( anim, 6) * 0.5f);
                                    }
                                    yield return StartCoroutine(_SetMode(MENU_MODE.VIEW));
                                }

                                break;
                            }
                        // Each bomb button asks Tutorial for permission, then lights the glow of
                        // the type the level actually accepted.
                        case "BOMB_1":
                            {
                                if (Tutorial.CanSetChangeBomb(BOMB_TYPE.NORMAL))
                                {
                                    GlowBomb(_level.SetChangeBomb(BOMB_TYPE.NORMAL));
                                }
                                break;
                            }

                        case "BOMB_2":
                            {
                                if (Tutorial.CanSetChangeBomb(BOMB_TYPE.DOUBLE))
                                {
                                    GlowBomb(_level.SetChangeBomb(BOMB_TYPE.DOUBLE));
                                }
                                break;
                            }
                        case "BOMB_3":
                            {
                                if (Tutorial.CanSetChangeBomb(BOMB_TYPE.SPECIAL))
                                {
                                    GlowBomb(_level.SetChangeBomb(BOMB_TYPE.SPECIAL));
                                }
                                break;
                            }
                        case "BOMB_4":
                            {
                                if (Tutorial.CanSetChangeBomb(BOMB_TYPE.VACUUM))
                                {
                                    GlowBomb(_level.SetChangeBomb(BOMB_TYPE.VACUUM));
                                }
                                break;
                            }
                    }
                    break;
                }
            case (int)BUTTON_LAYER.MENU_PAUSE:
                {
                    switch (name)
                    {
                        // Declining the purchase goes through the same callback path as a failed
                        // purchase.
                        case "PURCHASE_BOMB_NO":
                            aeroBombPrompt.SetActiveRecursively(false);
                            UseAeroBombCallBack(false);
                            break;
                        // The three purchase buttons differ only in the item passed; the callback
                        // runs once the purchase finishes.
                        case "PURCHASE_BOMB_1":
                            aeroBombPrompt.SetActiveRecursively(false);
                            PlayerProgressDemolition.UseAerobomb(DM3D_ITEM.AEROBOMB, UseAeroBombCallBack);
                            break;
                        case "PURCHASE_BOMB_3":
                            aeroBombPrompt.SetActiveRecursively(false);
                            PlayerProgressDemolition.UseAerobomb(DM3D_ITEM.AEROBOMB3, UseAeroBombCallBack);
                            break;
                        case "PURCHASE_BOMB_10":
                            aeroBombPrompt.SetActiveRecursively(false);
                            PlayerProgressDemolition.UseAerobomb(DM3D_ITEM.AEROBOMB10, UseAeroBombCallBack);
                            break;
                        case "BUTTON_RESUME":
                            yield return StartCoroutine( _SetMode(MENU_MODE.RESTORE) );
                            Tutorial.HideUnhide(true);
                            break;
                        case "BUTTON_MENU":
                            yield return StartCoroutine(_SetMode(MENU_MODE.CLOSE_PAUSE));
                            GoToMainMenu();
                            break;
                        case "BUTTON_LEVEL":
                            yield return StartCoroutine(_SetMode(MENU_MODE.CLOSE_PAUSE));
                            // Levels are grouped 20 to a location, so level 45 opens location 2.
                            LevelSelect.SetLocation(LevelSelect.GetLevel() / 20);
                            MainMenu.openLevelSelect = true;
                            GoToMainMenu();
                            break;
                        case "BUTTON_CLOSE":
                            yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideHelp(false));
                            yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideBox(true));
                            _layer = (int)BUTTON_LAYER.MENU_1;
                            break;
                        case "BUTTON_HELP_1":
                            buttonHelp[0].mesh = buttonHelpMeshes[1];
                            buttonHelp[1].mesh = buttonHelpMeshes[2];
                            buttonHelp[2].mesh = buttonHelpMeshes[4];
                            infoHelp.mesh = infoHelpMeshes[0];
                            break;
                        case "BUTTON_HELP_2":
                            buttonHelp[0].mesh = buttonHelpMeshes[0];
                            buttonHelp[1].mesh = buttonHelpMeshes[3];
                            buttonHelp[2].mesh = buttonHelpMeshes[4];
                            infoHelp.mesh = infoHelpMeshes[1];
                            break;
                        case "BUTTON_HELP_3":
                            buttonHelp[0].mesh = buttonHelpMeshes[0];
                            buttonHelp[1].mesh = buttonHelpMeshes[2];
                            buttonHelp[2].mesh = buttonHelpMeshes[5];
                            infoHelp.mesh = infoHelpMeshes[2];
                            break;
                    }
                    break;
                }
            case (int)BUTTON_LAYER.MENU_END:
                {
                    switch (name)
                    {
                        case "BUTTON_MENU":
                            // Closes whichever end panel is showing before leaving the scene.
                            if (end.active) yield return StartCoroutine(_SetMode(MENU_MODE.CLOSE_END));
                            else yield return StartCoroutine( _SetMode(MENU_MODE.CLOSE_END_LOOSE) );
                            GoToMainMenu();
                            break;
                        case "BUTTON_NEXT":
                            yield return StartCoroutine( _SetMode(MENU_MODE.CLOSE_END) );
                            // Goes to level select after the last level of a location, for example
                            // level 19 or 39, or after the final level. The final level is 14 in
                            // the demo, and otherwise (LOCATION_COUNT - 1) * 20 + 9, for example
                            // 49 if LOCATION_COUNT were 3.
                            if (MainMenu.showCup) GoToMainMenu();
                            else
                                if ((LevelSelect.GetLevel() + 1) % 20 == 0 || LevelSelect.GetLevel() == (CONST.IS_DEMO ? 14 : (PlayerProgressDemolition.LOCATION_COUNT - 1) * 20 + 10 - 1))
                            {
                                MainMenu.openLevelSelect = true;
                                GoToMainMenu();
                            }
                            else
                                _level.NextLevel();
                            break;
                        case "BUTTON_SKIP":
                            {
                                // In the demo, skipping level 14 always returns to level select.
                                if (CONST.IS_DEMO && LevelSelect.GetLevel() == 14)
                                {
                                    yield return StartCoroutine(_SetMode(MENU_MODE.CLOSE_END_LOOSE));
                                    MainMenu.openLevelSelect = true;
                                    GoToMainMenu();
                                }
                                else
                                if (PlayerProgressDemolition.CanSkipLevel(LevelSelect.GetLevel()))
                                {
                                    yield return StartCoroutine(_SetMode(MENU_MODE.CLOSE_END_LOOSE));
                                    if (MainMenu.showCup) GoToMainMenu();
                                    else
                                        if ((LevelSelect.GetLevel() + 1) % 20 == 0 || LevelSelect.GetLevel() == (PlayerProgressDemolition.LOCATION_COUNT - 1) * 20 + 10 - 1)
                                        {
                                            MainMenu.openLevelSelect = true;
                                            GoToMainMenu();
                                        }
                                        else
                                            _level.NextLevel();
                                }
                                else
                                {
                                    // When skipping is refused, the panel stays open and a red
                                    // message appears.
                                    SkipText.active = true;
                                    Localization.SetTextMesh((TextMesh)SkipText.GetComponent(typeof(TextMesh)), "At most 2 incomplete levels allowed", "Можно_пропустить_только_2_уровня");
                                    SkipText.renderer.material.color = Color.red;
                                    Sound.SetBomb( false );
                                }
                            }
                            break;
                        case "BUTTON_EYE":
                            // Hides the lose panel and then runs END_LOOSE again, which waits up
                            // to three seconds or for a double tap before showing it once more.
                            yield return StartCoroutine(ShowHideEndLoose(false));
                            yield return StartCoroutine( _SetMode(MENU_MODE.END_LOOSE) );
                            break;
                        case "BUTTON_RESTART":
                            
                            // Hides the skip message, closes the open end panel, restarts the
                            // level and reopens the default menu.
                            SkipText.active = false;
                            if (end.active) yield return StartCoroutine(_SetMode(MENU_MODE.CLOSE_END));
                            else yield return StartCoroutine(_SetMode(MENU_MODE.CLOSE_END_LOOSE));
                            _level.RetryLevel();
                            yield return StartCoroutine( _SetMode(MENU_MODE.DEFAULT) );
                            break;

                        case "BUTTON_FACEBOOK":
                            {
                                PlayerProgressDemolition.FacebookAchievement();
                                // Posts the saved total, padded to eight digits, only when one was
                                // recorded.
                                if (_lastScore > 0) SocialIntegrationBinding.FaceBookWallPost("I just scored " + _lastScore.ToString("00000000") + " in #DemolitionMaster3D!!! Beat that! http://demolition.example/dm3d");
                                break;
                            }
                        case "BUTTON_TWITTER":
                            {
                                PlayerProgressDemolition.TwitterAchievement();
                                if (_lastScore > 0) SocialIntegrationBinding.TwitterWallPost("I just scored " + _lastScore.ToString("00000000") + " in #DemolitionMaster3D!!! Beat that! http://demolition.example/dm3d");
                                break;
                            }
                    }
                    break;
                }
        }
        // Releases the click lock. Nested _SetMode calls also release it when they finish.
        _waiting = false;
    }

    //Start
    static public void Loading()
    {
        _gameMenu.loading[0].SetActiveRecursively(true);
        _gameMenu.loading[1].SetActiveRecursively(true);
        CameraClass.Deactivate();
    }

    /// <summary>
    /// Clears placed bombs before loading the main scene by name.
    /// </summary>
    static public void GoToMainMenu()
    {
        Loading();
        _level.RemoveAllBombs();
        Application.LoadLevel("01_main");
    }

    /// <summary>
    /// True while the pause layer is active, which also covers the help panel and the aerobomb
    /// prompt.
    /// </summary>
    static public bool IsPause() { return _gameMenu._layer == (int)BUTTON_LAYER.MENU_PAUSE;  }

    /// <summary>
    /// Bomb types with integer values 1 to 4 light the glow at index value - 1 in both layouts; any
    /// other value turns all four off.
    /// </summary>
    void _GlowBomb(BOMB_TYPE type)
    {
        for (int i = 0; i < 4; i++)
        {
            bombGlows_hor[i].active = (int)type == (i + 1);
            bombGlows_ver[i].active = (int)type == (i + 1);
        }
        _oldBombType = type;
    }
    /// <summary>
    /// Holds _waiting for the whole transition and sets _layer after each animation, so raycasts
    /// switch to the new panel only once it is in place.
    /// </summary>
    IEnumerator _SetMode(MENU_MODE mode)
    {
        _waiting = true;
        switch (mode)
        {
            case MENU_MODE.DEFAULT:
                {
                    loading[0].SetActiveRecursively(false);
                    loading[1].SetActiveRecursively(false);
                    // The level number is read before the box animation, and Tutorial is reset
                    // with it after the box is shown.
                    int levelNumber = LevelSelect.GetLevel();
                    yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideBox(true));
                    _layer = (int)BUTTON_LAYER.MENU_1;
                    Tutorial.Reset(levelNumber);
                    SetDelayVisibility();
                    break;
                }
            case MENU_MODE.SETUP:
                {
                    yield return _gameMenu.StartCoroutine(_gameMenu.OpenCloseBox(true));
                    _layer = (int)BUTTON_LAYER.MENU_SETUP;
                    break;
                }
            case MENU_MODE.VIEW:
                {
                    CameraClass.SetTarget(null);
                    yield return _gameMenu.StartCoroutine(_gameMenu.OpenCloseBox(false));
                    _layer = (int)BUTTON_LAYER.MENU_1;
                    break;
                }
            case MENU_MODE.PAUSE:
                {
                    _layer = (int)BUTTON_LAYER.MENU_PAUSE;
                    // Here the box hides without being awaited, so it runs alongside the pause
                    // panel opening.
                    StartCoroutine(_gameMenu.ShowHideBox(false));
                    yield return _gameMenu.StartCoroutine(_gameMenu.ShowHidePause(true));
                    _layer = (int)BUTTON_LAYER.MENU_PAUSE;
                    break;
                }
            case MENU_MODE.CLOSE_PAUSE:
                {
                    yield return _gameMenu.StartCoroutine(_gameMenu.ShowHidePause(false));
                    _layer = 0;
                    break;
                }
            case MENU_MODE.RESTORE:
                {
                    // The pause panel closes in parallel, and after a fixed 0.5 s the box starts
                    // to reappear.
                    StartCoroutine(_gameMenu.ShowHidePause(false));
                    yield return new WaitForSeconds(0.5f);
                    yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideBox(true));
                    _layer = (int)BUTTON_LAYER.MENU_1;
                    break;
                }
            case MENU_MODE.EXPLODE:
                {
                    yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideBox(false));
                    _layer = 0;
                    break;
                }
            case MENU_MODE.END:
                {
                    // The end panel waits up to three seconds, or less after a double tap, before
                    // it appears.
                    yield return StartCoroutine(WaitForDoubleClick(3));
                    yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideEnd(true));
                    _layer = (int)BUTTON_LAYER.MENU_END;
                    break;
                }
            case MENU_MODE.END_LOOSE:
                {
                    yield return StartCoroutine(WaitForDoubleClick(3));
                    yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideEndLoose(true));
                    _layer = (int)BUTTON_LAYER.MENU_END;
                    break;
                }
            case MENU_MODE.CLOSE_END:
                {
                    yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideEnd(false));
                    _layer = 0;
                    break;
                }
            case MENU_MODE.CLOSE_END_LOOSE:
                {
                    yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideEndLoose(false));
                    _layer = 0;
                    break;
                }
        }
        _waiting = false;
    }
    /// <summary>
    /// Shows the continue text and polls the touches every frame until a touch reports more than
    /// one tap or the time passes, measured with Time.fixedTime.
    /// </summary>
    public override IEnumerator WaitForDoubleClick(float time)
    {
        continueText.active = true;
        float startTime = Time.fixedTime;
        bool wasDoubleClick = false;
        while (!wasDoubleClick && Time.fixedTime - startTime < time)
        {
            int count = Input.touchCount;
            for (int i = 0; i < count; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.tapCount > 1)
                {
                    wasDoubleClick = true;
                    time = 0;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        continueText.active = false;

    }

    /// <summary>
    /// Turns the one-based number into a clip name and forwards the speed; a speed of -1 is used to
    /// play a clip backwards for hiding.
    /// </summary>
    static float PlayAnim(Animation anim, int number, float speed = 1)
    {
        return Base3dMenu.PlayAnim(anim, AnimName[--number], speed);
    }

    // menu show/hide
    IEnumerator ShowHideBox(bool show)
    {
        if (!show && aerobombButton) aerobombButton.SetActiveRecursively(false);

        if (show) Sound.BombBox(show);
        box_hor.SetActiveRecursively(true);
        box_ver.SetActiveRecursively(true);
        PlayAnim(box_hor.animation, 2, !show ? -1 : 1);
        yield return new WaitForSeconds(PlayAnim(box_ver.animation, 2, !show ? -1 : 1));
        if (!show)
        {
            box_ver.SetActiveRecursively(false);
            box_hor.SetActiveRecursively(false);
        }

        if (show && aerobombButton) aerobombButton.SetActiveRecursively(LevelSelect.GetLevel() >= 4);
    }
    /// <summary>
    /// Plays "menu_game_3" on the box and the delay rules, forward to open or backward to close.
    /// Closing re-applies the saved bomb glow and hides the delay rules afterward.
    /// </summary>
    IEnumerator OpenCloseBox(bool open)
    {

        if (open && aerobombButton) aerobombButton.SetActiveRecursively(false);
        Sound.BombBox(open);
        box_hor.SetActiveRecursively(true);
        box_ver.SetActiveRecursively(true);

        if (!open) _GlowBomb(_oldBombType);
        delay_hor.SetActiveRecursively(true);
        delay_ver.SetActiveRecursively(true);
        PlayAnim(delay_hor.animation, 3, !open ? -1 : 1);
        PlayAnim(delay_ver.animation, 3, !open ? -1 : 1);
        PlayAnim(box_hor.animation, 3, !open ? -1 : 1);
        yield return new WaitForSeconds(PlayAnim(box_ver.animation, 3, !open ? -1 : 1));
        if (!open)
        {
            delay_hor.SetActiveRecursively(false);
            delay_ver.SetActiveRecursively(false);
        }
        if (!open && aerobombButton) aerobombButton.SetActiveRecursively(LevelSelect.GetLevel() >= 4);
    }
    /// <summary>
    /// The menu sound plays only when the pause panel is hidden.
    /// </summary>
    IEnumerator ShowHidePause(bool show)
    {
        if (!show) Sound.Menu(show);
        pause.SetActiveRecursively(true);
        yield return new WaitForSeconds(PlayAnim(pauseAnim, 1, !show ? -1 : 1));
        if (!show) pause.SetActiveRecursively(false);
    }
    /// <summary>
    /// Hiding either end panel deactivates both of them, so no end panel is left active.
    /// </summary>
    IEnumerator ShowHideEnd(bool show)
    {
        Sound.Menu(show);
        end.SetActiveRecursively(true);
        yield return new WaitForSeconds(PlayAnim(endAnim, 1, !show ? -1 : 1));
        if (!show) 
        {
            end.SetActiveRecursively(false);
            endLoose.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// Plays the "loose_1" clip by name rather than through the numbered table.
    /// </summary>
    IEnumerator ShowHideEndLoose(bool show)
    {
        Sound.Menu(show);
        endLoose.SetActiveRecursively(true);
        yield return new WaitForSeconds( PlayAnim(endLooseAnim, "loose_1", !show ? -1 : 1) );
        if (!show) 
        {
            end.SetActiveRecursively(false);
            endLoose.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// Plays the help panel's "01" clip forward or backward, and deactivates the panel once hiding
    /// is done.
    /// </summary>
    IEnumerator ShowHideHelp(bool show)
    {
        Sound.Menu(show);
        help.SetActiveRecursively(true);
        yield return new WaitForSeconds(PlayAnim(helpAnim, "01", !show ? -1 : 1));
        if (!show) help.SetActiveRecursively(false);
    }
}

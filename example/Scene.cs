// The engine's part: the objects that the game scene would hold, built in code, with placeholder meshes,
// materials and short animation clips. Screen pixels are world x and y; every button has its own place.
using UnityEngine;

/// <summary>
/// The constructor builds the level, the sounds and the menu in order and fills GameMenu's and
/// LevelGame's fields; Button hands out places by build order, so adding or moving a button shifts
/// every later one.
/// </summary>
public class Scene
{
    /// <summary>
    /// Every clip from Clips lasts 0.3 s; only the ruler's is longer.
    /// </summary>
    const float CLIP_LENGTH = 0.3f;
    public GameMenu menu;
    public LevelGame level;
    /// <summary>
    /// Buttons made so far, 12 to a row.
    /// </summary>
    int _slot;

    public Scene()
    {
        // 960 wide fits the 12 button columns of 80 px.
        Screen.width = 960;
        Screen.height = 640;

        // The level: two columns of three beams, each 100 px high, on the ground at y 160, a green zone under
        // them and a red one beside them.
        GameObject building = new GameObject("level");
        building.transform.position = new Vector3(480, 160, 0);
        level = building.AddComponent<LevelGame>();
        // Bombs of types NORMAL to VACUUM: two, then one each, five in all.
        level.bombCounts = new int[] { 2, 1, 1, 1 };
        level.completeHeight = 200;
        level.bonusHeight = 100;
        level.maxDelay = 5;
        // i / 3 picks the column and i % 3 the row: BEAM_1 to 3 stand at x 400 and y 210, 310,
        // 410, and BEAM_4 to 6 at x 560. Their tops are 100, 200 and 300 above the ground, so
        // taking out the top row reaches the complete height of 200, and leaving only the bottom
        // row reaches the bonus height of 100. The colliders stay on layer 0, which LevelGame's
        // raycast hits.
        for (int i = 0; i < 6; i++) Place(Make("BEAM_" + (i + 1), building), 400 + i / 3 * 160, 210 + i % 3 * 100, 140, 100).AddComponent<Collider>();
        // The planes sit at the ground plus each height, y 360 and 260, and are top objects, so
        // they are not counted as beams.
        level.completePlane = Rendered(Place(Make("PLANE_COMPLETE", null), 480, 160 + level.completeHeight, 600, 2), "plane").gameObject;
        level.bonusPlane = Rendered(Place(Make("PLANE_BONUS", null), 480, 160 + level.bonusHeight, 600, 2), "plane").gameObject;
        level.completePlane.active = level.bonusPlane.active = false;
        // Only this zone is marked green.
        Rendered(Place(Make("ZONE_GREEN", null), 480, 150, 320, 20), "zone_green").gameObject.AddComponent<ZoneClass>().green = true;
        Rendered(Place(Make("ZONE_RED", null), 800, 150, 160, 20), "zone_red").gameObject.AddComponent<ZoneClass>();

        // Made after the level, which CameraClass looks up in its Awake.
        Make("level_camera", null).AddComponent<CameraClass>().transform.position = new Vector3(480, 400, -800);
        Make("rotate_screen", null).AddComponent<RotateScreen4>();
        Sound sound = Make("sound", null).AddComponent<Sound>();
        sound.delayBomb = Audio("delay_bomb", sound.gameObject);
        sound.boxOpen = Audio("box_open", sound.gameObject);
        sound.boxClose = Audio("box_close", sound.gameObject);
        sound.menuShow = Audio("menu_show", sound.gameObject);
        sound.menuHide = Audio("menu_hide", sound.gameObject);
        sound.bombSet = Audio("bomb_set", sound.gameObject);
        sound.bombRefused = Audio("bomb_refused", sound.gameObject);

        GameObject camera = Make("menu_camera", null);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        menu = camera.AddComponent<GameMenu>();

        // Each box fills the glow and count arrays given; its six buttons take slots 0 to 5 and 6
        // to 11.
        menu.box_hor = Box("box_hor", menu.bombGlows_hor = new GameObject[4], menu.bombCount_hor = new TextMesh[4]);
        menu.box_ver = Box("box_ver", menu.bombGlows_ver = new GameObject[4], menu.bombCount_ver = new TextMesh[4]);
        // The two bars share button names; Find takes the first shown one.
        menu.boxUp_hor = Panel("boxUp_hor", null, "BUTTON_PAUSE", "BUTTON_HELP", "BUTTON_VIEW", "BUTTON_CLEAR", "BUTTON_BOOM");
        menu.boxUp_ver = Panel("boxUp_ver", null, "BUTTON_PAUSE", "BUTTON_HELP", "BUTTON_VIEW", "BUTTON_CLEAR", "BUTTON_BOOM");
        // The ruler is both a button and the holder of the game_rule clip that Print reads as the
        // delay.
        menu.delay_hor = Delay("delay_hor", out menu.rule_hor);
        menu.delay_ver = Delay("delay_ver", out menu.rule_ver);
        menu.loading = new GameObject[] { Text("loading_hor", null, "LOADING...").gameObject, Text("loading_ver", null, "LOADING...").gameObject };
        menu.continueText = Text("CONTINUE", null, "Double tap to go on").gameObject;

        menu.pause = Panel("pause", "menu_game_1", "BUTTON_RESUME", "BUTTON_MENU", "BUTTON_LEVEL");
        menu.help = Panel("help", "01", "BUTTON_CLOSE");
        // Off and on meshes alternate, so index 2k is button k off and 2k + 1 is button k on.
        menu.buttonHelpMeshes = Meshes("help_1_off", "help_1_on", "help_2_off", "help_2_on", "help_3_off", "help_3_on");
        menu.buttonHelp = new MeshFilter[3];
        // Button 0 takes index 1, help_1_on, and buttons 1 and 2 take 2 and 4, their off meshes,
        // so the first page's button starts lit.
        for (int i = 0; i < 3; i++) menu.buttonHelp[i] = Meshed(Button("BUTTON_HELP_" + (i + 1), menu.help), menu.buttonHelpMeshes[i == 0 ? 1 : 2 * i]);
        menu.infoHelpMeshes = Meshes("help_page_1", "help_page_2", "help_page_3");
        // INFO is not a button and starts on the first page.
        menu.infoHelp = Meshed(Make("INFO", menu.help), menu.infoHelpMeshes[0]);

        menu.captionMeshes = Meshes("caption_win", "caption_lose", "caption_win_ru", "caption_lose_ru");
        menu.end = Panel("end", "menu_game_1", "BUTTON_MENU", "BUTTON_RESTART", "BUTTON_NEXT");
        menu.stars = new Renderer[3];
        for (int i = 0; i < 3; i++) menu.stars[i] = Rendered(Make("STAR_" + (i + 1), menu.end), "star");
        menu.scores = new TextMesh[] { Text("SCORE", menu.end, ""), Text("BEST", menu.end, ""), Text("TOTAL", menu.end, "") };
        menu.twitterMeshes = Meshes("twitter", "twitter_off");
        // Each starts on the first mesh of its pair.
        menu.twitter = Meshed(Button("BUTTON_TWITTER", menu.end), menu.twitterMeshes[0]);
        menu.facebookMeshes = Meshes("facebook", "facebook_off");
        menu.facebook = Meshed(Button("BUTTON_FACEBOOK", menu.end), menu.facebookMeshes[0]);

        menu.endLoose = Panel("end_loose", "loose_1", "BUTTON_MENU", "BUTTON_RESTART", "BUTTON_SKIP", "BUTTON_EYE");
        // Two objects are named CAPTION, one per end screen: the win caption on end, the lose
        // caption on end_loose.
        menu.caption = new MeshFilter[] { Meshed(Make("CAPTION", menu.end), menu.captionMeshes[0]), Meshed(Make("CAPTION", menu.endLoose), menu.captionMeshes[1]) };
        menu.gridMaterials = Materials("grid_high", "grid_complete", "grid_bonus");
        // Rendered makes a new material with that name, not the array's own object; the symbols
        // below do the same.
        menu.grid = Rendered(Make("GRID", menu.endLoose), menu.gridMaterials[0].name);
        menu.symbolMaterials = Materials("symbol_no", "symbol_yes");
        menu.symbols = new Renderer[4];
        string[] symbols = { "SYMBOL_GREEN", "SYMBOL_RED", "SYMBOL_HEIGHT", "SYMBOL_BONUS" };
        for (int i = 0; i < 4; i++) menu.symbols[i] = Rendered(Make(symbols[i], menu.endLoose), menu.symbolMaterials[0].name);
        menu.boxText = new TextMesh[] { Text("GREEN_ZONES", menu.endLoose, ""), Text("RED_ZONES", menu.endLoose, "") };
        menu.SkipText = Text("SKIP_TEXT", null, "").gameObject;

        menu.aerobombButton = Make("aerobomb", null);
        Button("AERO_BOMB", menu.aerobombButton);
        menu.aeroBombNumber = Text("AERO_COUNT", menu.aerobombButton, "").gameObject.AddComponent<AeroBombNumber>();
        // These buttons take slots 41 to 44, the last of the 45 given out: slot 44 is row 3,
        // column 8, at (680, 90).
        menu.aeroBombPrompt = Panel("aerobomb_prompt", null, "PURCHASE_BOMB_1", "PURCHASE_BOMB_3", "PURCHASE_BOMB_10", "PURCHASE_BOMB_NO");

        // The box, the top bar, the loading texts and the ruler are put on their layers by the menu itself.
        Base3dMenu.SetLayerRecursively(menu.aerobombButton, (int)BUTTON_LAYER.MENU_1);
        // Set after every child exists, so the recursion reaches all of them.
        foreach (GameObject screen in new GameObject[] { menu.pause, menu.help, menu.aeroBombPrompt }) Base3dMenu.SetLayerRecursively(screen, (int)BUTTON_LAYER.MENU_PAUSE);
        foreach (GameObject screen in new GameObject[] { menu.end, menu.endLoose }) Base3dMenu.SetLayerRecursively(screen, (int)BUTTON_LAYER.MENU_END);
    }

    GameObject Box(string name, GameObject[] glows, TextMesh[] counts)
    {
        GameObject box = Clips(Make(name, null), "menu_game_2", "menu_game_3");
        for (int i = 0; i < 4; i++)
        {
            Button("BOMB_" + (i + 1), box);
            glows[i] = Rendered(Make("GLOW_" + (i + 1), box), "glow").gameObject;
            counts[i] = Text("COUNT_" + (i + 1), box, "");
        }
        // The switcher is a child of the box, with on and off clips and a button for each.
        GameObject switcher = Clips(Make("SWITCHER", box), "switcher_on", "switcher_off");
        Button("BUTTON_ON", switcher);
        Button("BUTTON_OFF", switcher);
        return box;
    }

    GameObject Delay(string name, out GameObject rule)
    {
        GameObject delay = Clips(Make(name, null), "menu_game_3");
        rule = Button("RULE", delay);
        // The ruler's time is the delay, up to ten seconds.
        rule.animation.AddClip("game_rule", 10);
        return delay;
    }

    GameObject Panel(string name, string clip, params string[] buttons)
    {
        GameObject panel = Make(name, null);
        // With no clip name the panel gets no Animation.
        if (clip != null) Clips(panel, clip);
        foreach (string button in buttons) Button(button, panel);
        return panel;
    }

    // A button has a collider, the click clip and the next free place in two rows along the top of the
    // screen and two along the bottom.
    GameObject Button(string name, GameObject parent)
    {
        int row = _slot / 12, column = _slot % 12;
        _slot++;
        // Rows 0 and 1 are at y 610 and 550, rows 2 and 3 at y 30 and 90; slot 13 is row 1, column
        // 1, at (120, 550), 70 by 50.
        GameObject button = Clips(Place(Make(name, parent), 40 + column * 80, row < 2 ? 610 - row * 60 : 30 + (row - 2) * 60, 70, 50), "button_click");
        // With a collider and a clip but no renderer, Print shows a button as its bare name.
        button.AddComponent<Collider>();
        return button;
    }

    static GameObject Make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves a top object.
        if (parent) go.transform.parent = parent.transform;
        return go;
    }

    static GameObject Place(GameObject go, float x, float y, float width, float height)
    {
        go.transform.position = new Vector3(x, y, 0);
        // Scale holds the size in pixels; HeightPlaneClass takes half of y as the half height.
        go.transform.localScale = new Vector3(width, height, 1);
        return go;
    }

    static GameObject Clips(GameObject go, params string[] clips)
    {
        Animation animation = go.AddComponent<Animation>();
        foreach (string clip in clips) animation.AddClip(clip, CLIP_LENGTH);
        return go;
    }

    static AudioSource Audio(string name, GameObject parent) { return Make(name, parent).AddComponent<AudioSource>(); }

    static Renderer Rendered(GameObject go, string material)
    {
        Renderer renderer = go.AddComponent<Renderer>();
        // Each renderer gets its own material; Print shows its name.
        renderer.material = new Material { name = material };
        return renderer;
    }

    static TextMesh Text(string name, GameObject parent, string text)
    {
        GameObject go = Make(name, parent);
        // Text objects get a font renderer as well.
        Rendered(go, "font");
        TextMesh mesh = go.AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    static MeshFilter Meshed(GameObject go, Mesh mesh)
    {
        MeshFilter filter = go.AddComponent<MeshFilter>();
        filter.mesh = mesh;
        return filter;
    }

    static Mesh[] Meshes(params string[] names) { return System.Array.ConvertAll(names, name => new Mesh { name = name }); }
    static Material[] Materials(params string[] names) { return System.Array.ConvertAll(names, name => new Material { name = name }); }
}

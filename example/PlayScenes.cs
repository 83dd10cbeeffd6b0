// Host part (not a stand-in): the scenes SelectStage and Play, built as the Unity editor would have
// saved them: objects, the fields the editor sets, and each button wired to the scene method it
// calls. No game logic here. Only these scenes load prefabs through Resources.Load (fx/..., through
// FxManager, which nothing fires), so no prefab is registered here.
//
// The Play field, in world units (Main Camera: orthographic size 9.6 at the origin, so the 1080x1920
// screen shows x -5.4..5.4 and y -9.6..9.6, 100 screen pixels a unit):
//   walls: left x -5.4, right x 5.4, top y 8.0 (inner faces, the boxes lie outside), ground y -7.0
//          (tag Ground); all share one PhysicsMaterial2D (bounciness 0.6).
//   lanes: five, 2 units apart from y -2.5 (Ufo1, the left end of the lowest lane, x -3.0) to y 5.5;
//          Ufo2 sits on the second lane at the right end of the slide (x 0.5). A wide saucer's box is
//          2.4 x 0.5 (a narrow one 1.2 x 0.5), so saucers cover x -4.2..1.7 and leave the right side
//          of the field free for a throw to rise in.
//   launcher: FirePoint (3.5, -6.3); the InputArea (drag centre) and the FireLine view sit on it, at
//          screen (890, 330). A drag released at screen (x, y) below it throws at velocity
//          ((890 - x) / 10, (330 - y) / 10) (at most 20). Throws that rise at the right and come down
//          on the lanes (gravity 9.81, no saucer in the way up):
//            release (910, 230): velocity (-2, 10), down on the lowest lane at x 0.7, 1.4 s after release;
//            release (910, 200): velocity (-2, 13), down on the second lane at x -0.5 after 2.0 s
//                                (the lowest at x -1.0 after 2.2 s);
//            release (900, 170): velocity (-1, 16), down through the lanes from x 1.5 (top) to 0.5
//                                (lowest), 2.0 .. 3.0 s after release.
//          A saucer slides in over 0.5 s once play runs, then from x -3.0 to 0.5 and back (a wide one
//          takes 1.5 .. 1.7 s a way), so it is near the right end about 2 s after play starts and
//          every 3.2 s after; a throw that comes down there then captures it.
using UnityEngine;
using UnityEngine.UI;

static class PlayScenes {
    // World layout (see above).
    static readonly float WallLeftX = -5.4f;
    static readonly float WallRightX = 5.4f;
    static readonly float TopY = 8.0f;
    static readonly float GroundY = -7.0f;
    static readonly float WallBounciness = 0.6f;
    static readonly Vector3 FirePointPos = new Vector3(3.5f, -6.3f, 0);
    static readonly Vector3 GroundCharPos = new Vector3(3.5f, -6.6f, 0);
    static readonly Vector3 FirstUfoPos = new Vector3(-3.0f, -2.5f, 0);
    static readonly Vector3 SecondUfoPos = new Vector3(0.5f, -0.5f, 0);
    static readonly Vector2 UfoBoxSize = new Vector2(1.2f, 0.5f);
    static readonly float CharRadius = 0.3f;
    // Canvas units are screen pixels (1080x1920 reference, centre origin); the main canvas (screen
    // space - camera) maps 100 of them to a world unit.
    static readonly float CanvasUnitsPerWorldUnit = 100f;

    public static void Register() {
        EngineHost.RegisterScene(SelectStageScene.sceneName, BuildSelectStage);
        EngineHost.RegisterScene(PlayScene.sceneName, BuildPlay);
    }

    // A Text with a TextControl on the same object.
    static TextControl TextCtrl(string name, Transform parent, string text, int fontSize) {
        var t = SceneKit.Text(name, parent, text, fontSize);
        return t.gameObject.AddComponent<TextControl>();
    }

    // A SpriteRenderer on a child named so.
    static SpriteRenderer SpriteChild(string name, Transform parent, string spritePath, Vector3 localPos, int order) {
        var go = SceneKit.Obj(name, parent);
        go.transform.localPosition = localPos;
        var sr = go.AddComponent<SpriteRenderer>();
        if (spritePath != null) {
            sr.sprite = Resources.Load<Sprite>(spritePath);
        }
        sr.sortingOrder = order;
        return sr;
    }

    // ---------------------------------------------------------------------------------------------
    // SelectStage: the number wheel (StageListUI), Start and Back. Drags anywhere on the main canvas
    // turn the wheel (SelectStageScene puts the EventTrigger on it).

    static void BuildSelectStage() {
        Camera cam;
        var canvas = SceneKit.Basics(out cam);
        var ui = canvas.transform;

        var title = SceneKit.Localized("SelectStageTitle", ui, "Select Stage", 72);
        SceneKit.Place(title, 0, 700, 900, 140);
        var stageLabel = SceneKit.Localized("StageLabel", ui, "Stage", 56);
        SceneKit.Place(stageLabel, 0, 380, 600, 100);

        // The wheel: item1 fixes the centre slot (scale 1.6), item2 the next slot to the right
        // (150 canvas units on, scale 1); StageListUI clones item1 for the other five slots.
        var wheel = SceneKit.UiObj("Wheel", ui);
        SceneKit.Place(wheel.transform, 0, 150, 1080, 300);
        var item1 = TextCtrl("WheelItem", wheel.transform, "1", 100);
        SceneKit.Place(item1, 0, 0, 150, 200);
        item1.transform.localScale = Vector3.one * 1.6f;
        var item2 = TextCtrl("WheelItem2", wheel.transform, "2", 100);
        SceneKit.Place(item2, 150, 0, 150, 200);
        var stageList = wheel.AddComponent<StageListUI>();
        stageList.item1 = item1;
        stageList.item2 = item2;
        stageList.disableColor = new Color(0.45f, 0.45f, 0.45f, 1f);

        var scene = SceneKit.Obj("SelectStageScene").AddComponent<SelectStageScene>();
        scene.mainCanvas = canvas;
        scene.stageListUi = stageList;
        // The menu's music goes on (same clip and volume as Main).
        scene.bgmPath = "bgm/bgm";

        var start = SceneKit.LocalizedButton("StartBtn", ui, "Start", scene.OnStartGame);
        SceneKit.Place(start, 0, -250, 480, 160);
        var back = SceneKit.LocalizedButton("BackBtn", ui, "Back", scene.OnBackBtn);
        SceneKit.Place(back, -380, 850, 260, 120);
    }

    // ---------------------------------------------------------------------------------------------
    // Play: the field (background, walls, saucers, radio, characters), the HUD, the aiming input,
    // the popups (guides, item hint, get item), the result view and the ending.

    static void BuildPlay() {
        Camera cam;
        var canvas = SceneKit.Basics(out cam);
        var ui = canvas.transform;

        var background = BuildBackground();
        var physics = BuildWalls();
        var ufoRoot = SceneKit.Obj("Ufos");
        var ufo1 = BuildUfo("Ufo1", ufoRoot.transform, FirstUfoPos, cam);
        var ufo2 = BuildUfo("Ufo2", ufoRoot.transform, SecondUfoPos, cam);
        var radio1 = BuildRadio("Radio1", ufoRoot.transform, FirstUfoPos);
        var flyAway = SceneKit.Obj("FlyAwayTarget", ufoRoot.transform);
        flyAway.transform.localPosition = new Vector3(0f, 12f, 0);
        var flyAwayBoom = SceneKit.Obj("FlyAwayBoomTarget", ufoRoot.transform);
        flyAwayBoom.transform.localPosition = new Vector3(8f, 12f, 0);

        var charRoot = SceneKit.Obj("Characters");
        var firePoint = SceneKit.Obj("FirePoint", charRoot.transform);
        firePoint.transform.localPosition = FirePointPos;
        var groundChar = BuildGroundChar("GroundChar", charRoot.transform);
        var flyingChar = BuildFlyingChar("FlyingChar", charRoot.transform);
        physics.bulletCollider = flyingChar.GetComponent<CircleCollider2D>();

        SceneKit.Obj("FxManager").AddComponent<FxManager>();

        // UI, back to front.
        var fireLine = BuildFireLine(ui, firePoint.transform);
        var input = BuildInputArea(ui, firePoint.transform, fireLine);
        var hud = SceneKit.UiObj("Hud", ui);
        SceneKit.Stretch(hud.transform);
        var encouragement = BuildEncouragement(hud.transform);

        var playControlGo = SceneKit.Obj("PlayControl");
        var playControl = playControlGo.AddComponent<PlayControl>();
        var playUI = playControlGo.AddComponent<PlayUI>();
        var playView = playControlGo.AddComponent<PlayView>();
        var playChars = playControlGo.AddComponent<PlayCharacters>();
        var playUfos = playControlGo.AddComponent<PlayUfos>();
        playControl.inputControl = input;
        playControl.physicsSetting = physics;

        playView.worldBg = background;
        playView.encouragement = encouragement;

        playChars.flyingChar = flyingChar;
        playChars.groundChar = groundChar;
        playChars.firePoint = firePoint.transform;

        playUfos.ufo1 = ufo1;
        playUfos.ufo2 = ufo2;
        playUfos.radio1 = radio1;
        playUfos.flyAwayTarget = flyAway.transform;
        playUfos.flyAwayBoomTarget = flyAwayBoom.transform;

        BuildHud(hud.transform, playUI);

        var scene = SceneKit.Obj("PlayScene").AddComponent<PlayScene>();
        scene.mainCanvas = canvas;
        scene.playScene = playControl;
        scene.backgroundMesh = background;

        // Popups above the HUD, then the result view and the ending on top.
        playUI.guideUi = BuildGuides(ui);
        playUI.gameItemHintPopup = BuildItemHintPopup(ui);
        playUI.getItemPopup = BuildGetItemPopup(ui);
        BuildContinueDlg(ui);
        scene.gameOverScene = BuildResult(ui, scene);
    }

    // The world background: a quad behind everything, its material's texture picked by PlayView.
    static MeshRenderer BuildBackground() {
        var go = SceneKit.Obj("Background");
        go.transform.position = new Vector3(0, 0, 20f);
        go.transform.localScale = new Vector3(10.8f, 19.2f, 1f);
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Quad" };
        var mr = go.AddComponent<MeshRenderer>();
        var mat = new Material(Shader.Find("Unlit/Texture"));
        mat.name = "Background";
        mat.mainTexture = Resources.Load<Texture>("textures/bg1");
        mr.sharedMaterial = mat;
        return mr;
    }

    // Left, right and top walls and the ground ("Ground" tag), each a box whose inner face lies on
    // its transform's position (PhysicsSettingForPlay reads the positions as the field's bounds).
    static PhysicsSettingForPlay BuildWalls() {
        var root = SceneKit.Obj("Walls");
        var mat = new PhysicsMaterial2D("Wall");
        mat.bounciness = WallBounciness;
        mat.friction = 0f;
        var setting = root.AddComponent<PhysicsSettingForPlay>();
        setting.left = Wall("WallLeft", root.transform, new Vector3(WallLeftX, 0, 0), new Vector2(2f, 40f), new Vector2(-1f, 0), mat);
        setting.right = Wall("WallRight", root.transform, new Vector3(WallRightX, 0, 0), new Vector2(2f, 40f), new Vector2(1f, 0), mat);
        setting.top = Wall("WallTop", root.transform, new Vector3(0, TopY, 0), new Vector2(20f, 2f), new Vector2(0, 1f), mat);
        setting.bottom = Wall("Ground", root.transform, new Vector3(0, GroundY, 0), new Vector2(20f, 2f), new Vector2(0, -1f), mat);
        setting.bottom.gameObject.tag = "Ground";
        SpriteChild("GroundSprite", setting.bottom.transform, "textures/ground", new Vector3(0, -1f, 0), -5);
        return setting;
    }

    static BoxCollider2D Wall(string name, Transform parent, Vector3 pos, Vector2 size, Vector2 offset, PhysicsMaterial2D mat) {
        var go = SceneKit.Obj(name, parent);
        go.transform.localPosition = pos;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.offset = offset;
        box.sharedMaterial = mat;
        return box;
    }

    // A saucer: kinematic body, box collider, body sprite, a light that steps along five spots
    // (Light to LightNext is one step), and its order number on a small world-space canvas (its
    // event camera the main camera).
    static UfoControl BuildUfo(string name, Transform parent, Vector3 pos, Camera cam) {
        var go = SceneKit.Obj(name, parent);
        go.transform.localPosition = pos;
        var body = go.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        body.gravityScale = 0f;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = UfoBoxSize;
        var sprite = SpriteChild("Sprite", go.transform, "characters/onb0", Vector3.zero, 0);
        var light = SpriteChild("Light", go.transform, "textures/ufo_light", new Vector3(-0.4f, 0.05f, 0), 1);
        var lightNext = SceneKit.Obj("LightNext", go.transform);
        lightNext.transform.localPosition = new Vector3(-0.2f, 0.05f, 0);

        var labelCanvasGo = SceneKit.UiObj("UfoCanvas", go.transform);
        var labelCanvas = labelCanvasGo.AddComponent<Canvas>();
        labelCanvas.renderMode = RenderMode.WorldSpace;
        labelCanvas.worldCamera = cam;
        labelCanvasGo.transform.localScale = Vector3.one / CanvasUnitsPerWorldUnit;
        SceneKit.Place(labelCanvasGo.transform, 0, 0, 120, 50);
        var label = TextCtrl("UfoText", labelCanvasGo.transform, string.Empty, 40);
        SceneKit.Place(label, 0, 0, 120, 50);

        var ufo = go.AddComponent<UfoControl>();
        ufo.collider = box;
        ufo.spriteRenderer = sprite;
        ufo.lightRenderer = light;
        ufo.nextLightPos = lightNext.transform;
        ufo.text = label;
        return ufo;
    }

    // A radio pickup: a trigger box that the thrown character passes through.
    static RadioControl BuildRadio(string name, Transform parent, Vector3 pos) {
        var go = SceneKit.Obj(name, parent);
        go.transform.localPosition = pos;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.8f, 0.8f);
        box.isTrigger = true;
        SpriteChild("Sprite", go.transform, "textures/radio", Vector3.zero, 0);
        return go.AddComponent<RadioControl>();
    }

    // The waiting character (template of the queue): RotationCenter/Sprite, Shadow, Fx.
    static CharControl BuildGroundChar(string name, Transform parent) {
        var go = SceneKit.Obj(name, parent);
        go.transform.localPosition = GroundCharPos;
        var rotationCenter = SceneKit.Obj("RotationCenter", go.transform);
        var sprite = SpriteChild("Sprite", rotationCenter.transform, "characters/c01", new Vector3(0, 0.1f, 0), 10);
        var shadow = SpriteChild("Shadow", go.transform, "textures/shadow", new Vector3(0, -0.35f, 0), 5);
        shadow.gameObject.AddComponent<ShadowControl>().shadowRenderer = shadow;
        var fx = SpriteChild("Fx", go.transform, "textures/char_fx", Vector3.zero, 11);
        var cc = go.AddComponent<CharControl>();
        cc.spriteRenderer = sprite;
        cc.shadowRenderer = shadow;
        cc.fxRenderer = fx;
        cc.rotationCenter = rotationCenter.transform;
        cc.stage = 0;
        return cc;
    }

    // The thrown character: a dynamic body with a circle collider. It is active in the scene so its
    // Awake takes the body (aiming reads its gravity scale); the game hides it until a throw.
    static FlyingCharacter BuildFlyingChar(string name, Transform parent) {
        var go = SceneKit.Obj(name, parent);
        go.transform.localPosition = FirePointPos;
        var body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 1f;
        var circle = go.AddComponent<CircleCollider2D>();
        circle.radius = CharRadius;
        var sprite = SpriteChild("Sprite", go.transform, "characters/c01", Vector3.zero, 12);
        var fc = go.AddComponent<FlyingCharacter>();
        fc.spriteRenderer = sprite;
        return fc;
    }

    // The aim line: dot images that FireLineView places in world space at its own position plus the
    // path's points (relative to the start), so it sits on the launcher.
    static FireLineView BuildFireLine(Transform ui, Transform firePoint) {
        var go = SceneKit.UiObj("FireLine", ui);
        var fp = firePoint.position * CanvasUnitsPerWorldUnit;
        SceneKit.Place(go.transform, fp.x, fp.y, 0, 0);
        var dot = SceneKit.Image("FireDot", go.transform, "textures/fire_dot");
        SceneKit.Place(dot, 0, 0, 24, 24);
        dot.raycastTarget = false;
        var view = go.AddComponent<FireLineView>();
        view.dotImage1 = dot;
        return view;
    }

    // The drag area: centred on the launcher, a transparent full-screen image; InputControl puts its
    // own EventTrigger on it. AimPoint marks the (clamped) drag point.
    static InputControl BuildInputArea(Transform ui, Transform firePoint, FireLineView fireLine) {
        var img = SceneKit.Image("InputArea", ui);
        var fp = firePoint.position * CanvasUnitsPerWorldUnit;
        SceneKit.Place(img, fp.x, fp.y, 1080, 1920);
        img.color = new Color(1, 1, 1, 0);
        var point = SceneKit.Image("AimPoint", img.transform, "textures/aim_point");
        SceneKit.Place(point, 0, 0, 60, 60);
        point.raycastTarget = false;
        var input = img.gameObject.AddComponent<InputControl>();
        input.pointImage = point;
        input.firePoint = firePoint;
        input.fireLineView = fireLine;
        return input;
    }

    // Praise (from the second capture in a row) and the boom on a wrong saucer.
    static EncouragementUI BuildEncouragement(Transform parent) {
        var img = SceneKit.Image("Encouragement", parent);
        SceneKit.Place(img, 0, 300, 700, 240);
        img.raycastTarget = false;
        var enc = img.gameObject.AddComponent<EncouragementUI>();
        enc.sprites = new Sprite[] {
            Resources.Load<Sprite>("textures/praise1"),
            Resources.Load<Sprite>("textures/praise2"),
            Resources.Load<Sprite>("textures/praise3"),
        };
        enc.boom = Resources.Load<Sprite>("textures/boom");
        return enc;
    }

    // Try/time counter (icon swapped for the time sprite), characters left, item countdown, item button.
    static void BuildHud(Transform hud, PlayUI playUI) {
        var group = SceneKit.UiObj("TryCountGroup", hud);
        SceneKit.Place(group.transform, -360, 870, 300, 120);
        var icon = SceneKit.Image("TryCountIcon", group.transform, "textures/icon_try");
        SceneKit.Place(icon, -90, 0, 90, 90);
        var tryText = TextCtrl("TryCountText", group.transform, string.Empty, 64);
        SceneKit.Place(tryText, 60, 0, 200, 100);

        var charText = TextCtrl("CharCountText", hud, string.Empty, 64);
        SceneKit.Place(charText, 0, 870, 300, 100);

        var countDown = TextCtrl("ItemCountDown", hud, string.Empty, 200);
        SceneKit.Place(countDown, 0, 500, 400, 260);

        var btn = SceneKit.Button("GameItemBtn", hud, null, null);
        SceneKit.Place(btn, 400, 860, 200, 140);
        btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("textures/item_btn");
        var label = SceneKit.Localized("GameItemLabel", btn.transform, "Item", 36);
        SceneKit.Place(label, 0, -40, 200, 50);
        var free = SceneKit.Image("FreeIcon", btn.transform, "textures/item_free");
        SceneKit.Place(free, -70, 50, 60, 60);
        var time = TextCtrl("ItemTimeText", btn.transform, string.Empty, 36);
        SceneKit.Place(time, 0, -90, 200, 50);
        var count = TextCtrl("ItemCountText", btn.transform, string.Empty, 48);
        SceneKit.Place(count, 60, 40, 80, 60);
        var itemBtn = btn.gameObject.AddComponent<GameItemButton>();
        itemBtn.freeIconImage = free;
        itemBtn.timeText = time;
        itemBtn.countText = count;

        playUI.tryCountText = tryText;
        playUI.charCountText = charText;
        playUI.itemCountDownText = countDown;
        playUI.tryCountIcon = icon;
        playUI.timeSprite = Resources.Load<Sprite>("textures/icon_time");
        playUI.tryCountGroup = group;
        playUI.itemBtn = itemBtn;
    }

    // The guide popups: a full-screen list (a tap anywhere shows the next guide) holding one panel
    // per rule; all hidden until GuideUIList shows them.
    static GuideUIList BuildGuides(Transform ui) {
        var root = UIUtil.AddFullScreenImage((RectTransform)ui, "GuideList", new Color(0, 0, 0, 0.6f));
        var list = root.gameObject.AddComponent<GuideUIList>();
        list.guideGame = Guide("GuideGame", root.transform, "How to Play", null, false);
        list.guideTriyCount = Guide("GuideTryCount", root.transform, "Tries", null, true);
        list.guideTriyCountAndOrder = Guide("GuideTryCountAndOrder", root.transform, "Tries", "Order", true);
        list.guideTime = Guide("GuideTime", root.transform, "Time", null, true);
        list.guideTimeAndOrder = Guide("GuideTimeAndOrder", root.transform, "Time", "Order", true);
        list.guideOrder = Guide("GuideOrder", root.transform, "Order", null, false);
        list.guideRadio = Guide("GuideRadio", root.transform, "Radio", null, false);
        root.gameObject.SetActive(false);
        return list;
    }

    static GuideUI Guide(string name, Transform parent, string titleKey, string subKey, bool withCount) {
        var panel = SceneKit.Image(name, parent, "textures/guide_panel");
        SceneKit.Place(panel, 0, 100, 900, 900);
        var guide = panel.gameObject.AddComponent<GuideUI>();
        var title = SceneKit.Localized(name + "Title", panel.transform, titleKey, 72);
        SceneKit.Place(title, 0, 330, 800, 120);
        if (subKey != null) {
            var sub = SceneKit.Localized(name + "Sub", panel.transform, subKey, 56);
            SceneKit.Place(sub, 0, 200, 800, 100);
        }
        if (withCount) {
            guide.countText = TextCtrl(name + "Count", panel.transform, string.Empty, 120);
            SceneKit.Place(guide.countText, 0, 0, 600, 200);
        }
        var tap = SceneKit.Localized(name + "Tap", panel.transform, "Tap to continue", 40);
        SceneKit.Place(tap, 0, -380, 800, 80);
        panel.gameObject.SetActive(false);
        return guide;
    }

    // The one-time hint on stage 5: its button uses the item.
    static GameItemHintPopup BuildItemHintPopup(Transform ui) {
        var root = UIUtil.AddFullScreenImage((RectTransform)ui, "ItemHintPopup", new Color(0, 0, 0, 0.6f));
        var panel = SceneKit.Image("ItemHintPanel", root.transform);
        SceneKit.Place(panel, 0, 0, 900, 700);
        var title = SceneKit.Localized("ItemHintTitle", panel.transform, "Hint", 64);
        SceneKit.Place(title, 0, 250, 800, 100);
        var text = SceneKit.Localized("ItemHintText", panel.transform, "item/hint", 44);
        SceneKit.Place(text, 0, 50, 800, 250);
        var ok = SceneKit.LocalizedButton("HintOkBtn", panel.transform, "Item", null);
        SceneKit.Place(ok, 0, -220, 400, 140);
        var hint = root.gameObject.AddComponent<GameItemHintPopup>();
        hint.button = ok.gameObject.AddComponent<ButtonControl>();
        root.gameObject.SetActive(false);
        return hint;
    }

    // The get-item popup: a list of rows (row 0 the rewarded ad, rows 1..4 the store's products)
    // made from the inactive row template "ItemRow" (rows ItemRow0..ItemRow4, each a button), and
    // a close button.
    static GetGameItemPopup BuildGetItemPopup(Transform ui) {
        var root = UIUtil.AddFullScreenImage((RectTransform)ui, "GetItemPopup", new Color(0, 0, 0, 0.6f));
        var panel = SceneKit.Image("GetItemPanel", root.transform);
        SceneKit.Place(panel, 0, 0, 960, 1400);
        var title = SceneKit.Localized("GetItemTitle", panel.transform, "Get Items", 64);
        SceneKit.Place(title, 0, 600, 800, 100);

        var listGo = SceneKit.UiObj("ItemList", panel.transform);
        SceneKit.Place(listGo.transform, 0, 0, 900, 1050);
        var row = SceneKit.Button("ItemRow", listGo.transform, null, null);
        SceneKit.Place(row, 0, 420, 900, 190);
        var rowBg = row.GetComponent<Image>();
        var count = TextCtrl("ItemCount", row.transform, string.Empty, 64);
        SceneKit.Place(count, -300, 10, 200, 100);
        var count2 = TextCtrl("ItemCountDesc", row.transform, string.Empty, 32);
        SceneKit.Place(count2, -80, -10, 300, 60);
        var price = TextCtrl("ItemPrice", row.transform, string.Empty, 48);
        SceneKit.Place(price, 280, 0, 300, 100);
        var best = SceneKit.Image("BestIcon", row.transform, "textures/best_icon");
        SceneKit.Place(best, 400, 70, 100, 60);
        var itemUI = row.gameObject.AddComponent<GameItemUI>();
        itemUI.countText = count;
        itemUI.countText2 = count2;
        itemUI.button = row.gameObject.AddComponent<ButtonControl>();
        itemUI.buttonBg = rowBg;
        itemUI.buttonText = price;
        itemUI.bestIcon = best;
        itemUI.adsBtnSprite = Resources.Load<Sprite>("textures/btn_ads");
        itemUI.bestBtnSprite = Resources.Load<Sprite>("textures/btn_best");
        row.gameObject.SetActive(false);
        var list = listGo.AddComponent<ListWithPrefabUI>();
        list.itemPrefab = row.gameObject;

        var close = SceneKit.LocalizedButton("GetItemCloseBtn", panel.transform, "Close", null);
        SceneKit.Place(close, 0, -600, 400, 140);
        var popup = root.gameObject.AddComponent<GetGameItemPopup>();
        popup.itemListUI = list;
        popup.closeBtn = close.gameObject.AddComponent<ButtonControl>();
        root.gameObject.SetActive(false);
        return popup;
    }

    // The continue dialog the scene holds (hidden; nothing in the game shows it).
    static void BuildContinueDlg(Transform ui) {
        var root = UIUtil.AddFullScreenImage((RectTransform)ui, "ContinueDlg", new Color(0, 0, 0, 0.6f));
        var text = SceneKit.Localized("ContinueText", root.transform, "Continue?", 64);
        SceneKit.Place(text, 0, 100, 800, 120);
        root.gameObject.AddComponent<ContinueGameDlg>();
        root.gameObject.SetActive(false);
    }

    // The result view: the stage panel (slides down) and the buttons (slide up), grouped under a
    // manual UIShowHideGroup that GameOverScene shows and hides; and the ending on top.
    static GameOverScene BuildResult(Transform ui, PlayScene playScene) {
        var rootGo = SceneKit.UiObj("Result", ui);
        SceneKit.Stretch(rootGo.transform);
        var result = rootGo.AddComponent<GameOverScene>();

        var groupGo = SceneKit.UiObj("ResultGroup", rootGo.transform);
        SceneKit.Stretch(groupGo.transform);

        var panel = SceneKit.Image("ResultPanel", groupGo.transform, "textures/result_panel");
        SceneKit.Place(panel, 0, 300, 900, 700);
        var stageTitle = SceneKit.Localized("ResultStageTitle", panel.transform, "Stage", 64);
        SceneKit.Place(stageTitle, 0, 220, 800, 100);
        var stageText = TextCtrl("ResultStageText", panel.transform, string.Empty, 160);
        SceneKit.Place(stageText, 0, 40, 600, 220);
        var failedUi = SceneKit.UiObj("FailedUi", panel.transform);
        SceneKit.Place(failedUi.transform, 0, -200, 800, 140);
        var failedText = SceneKit.Localized("FailedText", failedUi.transform, "Failed", 72);
        SceneKit.Place(failedText, 0, 0, 800, 140);
        var panelSlide = panel.gameObject.AddComponent<UIShowHideControl>();
        panelSlide.direction = Vector3.down;

        var buttons = SceneKit.UiObj("ResultButtons", groupGo.transform);
        SceneKit.Place(buttons.transform, 0, -450, 1000, 600);
        var next = SceneKit.LocalizedButton("NextBtn", buttons.transform, "Next", playScene.OnPlayNextBtn);
        SceneKit.Place(next, 0, 200, 480, 140);
        var again = SceneKit.LocalizedButton("AgainBtn", buttons.transform, "Again", playScene.OnPlayAgainBtn);
        SceneKit.Place(again, 0, 30, 480, 140);
        var select = SceneKit.LocalizedButton("SelectBtn", buttons.transform, "Select", result.OnSelectStageBtn);
        SceneKit.Place(select, -250, -150, 400, 140);
        var home = SceneKit.LocalizedButton("HomeBtn", buttons.transform, "Home", result.OnHomeBtn);
        SceneKit.Place(home, 250, -150, 400, 140);
        var buttonsSlide = buttons.AddComponent<UIShowHideControl>();
        buttonsSlide.direction = Vector3.up;
        buttonsSlide.showDelay = 0.2f;

        var group = groupGo.AddComponent<UIShowHideGroup>();
        group.manualMode = true;

        result.failedUi = failedUi.GetComponent<RectTransform>();
        result.playNextBtn = next.gameObject.AddComponent<ButtonControl>();
        result.stageText = stageText;
        result.uiGroup = group;
        result.ending = BuildEnding(ui);
        return result;
    }

    // The ending after stage 100: transparent until shown; a tap closes it once the frame has flown in.
    static EndingUI BuildEnding(Transform ui) {
        var root = UIUtil.AddFullScreenImage((RectTransform)ui, "Ending", new Color(0, 0, 0, 0.7f));
        root.gameObject.AddComponent<CanvasGroup>();
        var frame = SceneKit.Image("EndingFrame", root.transform, "textures/ending_frame");
        SceneKit.Place(frame, 0, 200, 800, 800);
        var textGo = SceneKit.UiObj("EndingText", root.transform);
        SceneKit.Place(textGo.transform, 0, -400, 900, 300);
        var title = SceneKit.Localized("EndingTitle", textGo.transform, "Congratulations", 72);
        SceneKit.Place(title, 0, 80, 900, 120);
        var msg = SceneKit.Localized("EndingMessage", textGo.transform, "ending/message", 48);
        SceneKit.Place(msg, 0, -60, 900, 120);
        textGo.SetActive(false);
        var ending = root.gameObject.AddComponent<EndingUI>();
        ending.frame = frame.transform;
        ending.text = textGo.transform;
        return ending;
    }
}

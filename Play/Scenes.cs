/*
 * Builds the two scenes in code. Splash gives a SceneTransmission root with two tap buttons and a
 * hidden admin indicator, plus Firebase and quality objects. Game gives a camera rig carrying the
 * camera, the player sphere and an obstacle destroyer, then the floor, a level generator with
 * obstacle prefabs, the managers, and a Canvas of panels whose buttons call GameManager,
 * UIManager, RateManager, Purchaser and LevelGenerator. Both builders run inside Engine.LoadScene,
 * which calls Awake only after the builder returns, so fields assigned here after AddComponent are
 * already set when Awake runs.
 */
using EZCameraShake;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The two scenes laid out in code, as the .unity files would hold them: objects, components,
/// inspector fields and button wiring.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Fourteen shapes; each gives an Obstacle_ and a LowPoly_ prefab at the same index, so
    /// obstacles[i] and lowPolyObstacles[i] are one shape in two forms.
    /// </summary>
    static readonly string[] shapes = { "K", "C", "D", "U", "S", "H", "X", "A", "W", "Z", "Q", "G", "P", "Tunnel" };

    public static void Splash()
    {
        GameObject splash = Obj("SceneTransmission");
        SceneTransmission transmission = splash.AddComponent<SceneTransmission>();
        // The buttons are children of the splash root, so the console lists them under
        // [SceneTransmission].
        Btn("btn_threeTap", splash.transform, transmission.OnThreeTapButton);
        Btn("btn_oneTap", splash.transform, transmission.OnOneTapButton);
        transmission.adminIndicator = Obj("adminIndicator", splash.transform);
        transmission.adminIndicator.AddComponent<SpriteRenderer>();
        transmission.adminIndicator.SetActive(false);
        Obj("FirebaseManager").AddComponent<FirebaseManager>();
        Obj("QualityController").AddComponent<QualityController>();
    }

    public static void Game()
    {
        // Prefabs are assets, not scene objects: they sit under an inactive holder.
        GameObject prefabs = Obj("Prefabs");
        // Deactivated before anything is built under it: Awake skips objects not active in the
        // hierarchy and frames skip them too, so the prefabs' scripts never run while held here.
        prefabs.SetActive(false);

        GameObject rig = Obj("CameraRig");
        CameraController cameraController = rig.AddComponent<CameraController>();
        // The rig's trigger box, 9 by 16 by 10 units, is the collider whose OnTriggerEnter in
        // CameraController starts obstacles.
        Box(rig, new Vector3(9, 16, 10), true);
        GameObject cam = Obj("Main Camera", rig.transform, 0, 0, -10);
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        // A half-height of 8 shows 16 units, the rig box's height; the camera is a child of the
        // rig, so moving the rig moves the view.
        camera.orthographicSize = 8;
        // CameraController.SetCameraAfterPurchase later widens this back to the full screen.
        camera.rect = new Rect(0, 0.1f, 1, 0.9f); // room for the banner
        cam.AddComponent<CameraShaker>();

        // Player is a child of the rig, so the sphere climbs with the camera; its position is
        // local, and NewTouchController clamps that local position to the view.
        GameObject sphere = Obj("Sphere", Obj("Player", rig.transform).transform, 0, -3.53f, 3.094f);
        PlayerController player = sphere.AddComponent<PlayerController>();
        player.touchController = sphere.AddComponent<NewTouchController>();
        sphere.AddComponent<MeshRenderer>();
        sphere.AddComponent<Rigidbody>();
        Box(sphere, Vector3.one, false);
        player.flatTrail = Obj("FlatTrail", sphere.transform);
        player.sprayParticle1 = Obj("SprayParticle1", sphere.transform);
        player.sprayParticle2 = Obj("SprayParticle2", sphere.transform);
        player.invinCibleEffect = Obj("InvincibleEffect", sphere.transform);
        player.invinCibleEffect.SetActive(false);
        player.playerMaterials = new[] { new Material { name = "Player" }, new Material { name = "PlayerFinish" } };
        player.fracturedBallPref = Obj("FracturedBall", prefabs.transform);
        // Six pieces at (cos i, sin i) for i from 0 to 5 radians, e.g. i = 1 gives (0.54, 0.84):
        // one radian apart, so they span 5 of the circle's 6.28 radians.
        for (int i = 0; i < 6; i++)
            Obj("Piece", player.fracturedBallPref.transform, Mathf.Cos(i), Mathf.Sin(i)).AddComponent<Rigidbody>();

        // Ten units below the rig: with the view reaching 8 units each way, its 2-unit-high box
        // spans 11 to 9 below, just under the bottom edge, and it follows the rig.
        GameObject destroyer = Obj("ObstacleDestroyer", rig.transform, 0, -10);
        destroyer.AddComponent<ObstacleDestroyer>();
        Box(destroyer, new Vector3(20, 2, 10), true);

        GameObject floor = Obj("Floor", null, 0, 0, 4);
        floor.tag = "Floor";
        floor.AddComponent<MeshRenderer>().material = new Material();
        Obj("FloorLeft", floor.transform).AddComponent<MeshRenderer>().material = new Material();
        Obj("FloorRight", floor.transform).AddComponent<MeshRenderer>().material = new Material();
        GameObject finishLine = Obj("FinishLine");
        ParticleSystem endLevelParticle = Obj("EndLevelParticle").AddComponent<ParticleSystem>();
        GameObject light = Obj("Light");
        light.AddComponent<FlickeringLight>().flickeringLight = light.AddComponent<Light>();

        GameObject managers = Obj("LevelGenerator");
        LevelGenerator levelGenerator = managers.AddComponent<LevelGenerator>();
        levelGenerator.obstacles = new GameObject[shapes.Length];
        levelGenerator.lowPolyObstacles = new GameObject[shapes.Length];
        for (int i = 0; i < shapes.Length; i++)
        {
            levelGenerator.obstacles[i] = ObstaclePrefab("Obstacle_" + shapes[i], prefabs.transform);
            levelGenerator.lowPolyObstacles[i] = ObstaclePrefab("LowPoly_" + shapes[i], prefabs.transform);
        }
        levelGenerator.materials = new[] { new Material { name = "Color0" }, new Material { name = "Color1" } };
        levelGenerator.floorMaterial = new Material();
        levelGenerator.physMats = new[] { new PhysicMaterial { name = "Slippery" }, new PhysicMaterial { name = "Rough" } };
        levelGenerator.finishLine = finishLine;
        levelGenerator.playerController = player;
        // Read from remote config at build time, before any Awake; "3, 1,2" becomes ["3", "1",
        // "2"].
        levelGenerator.levelOrder = FirebaseRemoteConfig.GetValue("active_levels").StringValue.TrimSplit(',');

        GameObject lineSpawner = Obj("LineSpawner");
        lineSpawner.AddComponent<LineSpawner>().levelGenerator = levelGenerator;
        lineSpawner.AddComponent<BoxCollider2D>().isTrigger = true;

        GameObject canvas = Obj("Canvas");
        // UIManager sits on Canvas, and its panels are Canvas's direct children, which is what the
        // console lists.
        UIManager ui = canvas.AddComponent<UIManager>();
        RateManager rateManager = Obj("RateManager").AddComponent<RateManager>();
        GameManager gameManager = Obj("GameManager").AddComponent<GameManager>();
        gameManager.levelGenerator = levelGenerator;
        gameManager.uiManager = ui;
        gameManager.cameraController = cameraController;
        gameManager.rateManager = rateManager;
        gameManager.endLevelParticle = endLevelParticle;
        GameObject sdk = Obj("SdkManager");
        sdk.AddComponent<AudioSource>();
        sdk.AddComponent<SdkManager>();
        Obj("AdManager").AddComponent<AdManager>();
        Purchaser purchaser = Obj("Purchaser").AddComponent<Purchaser>();
        Obj("FPSIndicator").AddComponent<FPSIndicator>();

        Transform menu = Obj("pnl_menu", canvas.transform).transform;
        MainPanel mainPanel = menu.gameObject.AddComponent<MainPanel>();
        ui.panels.pnl_menu = menu.gameObject;
        Btn("btn_play", menu, gameManager.startGame);
        mainPanel.bt_invincible = Btn("bt_invincible", menu).gameObject;
        ui.btns.btn_noAds = Btn("btn_noAds", menu, purchaser.BuyProduct);
        ui.btns.btn_restorePurchase = Btn("btn_restorePurchase", menu, purchaser.RestorePurchases);
        Btn("btn_level", menu, levelGenerator.OnLevelButtonClick);

        Transform game = Obj("pnl_game", canvas.transform).transform;
        ui.panels.pnl_game = game.gameObject;
        // The bar starts empty; UIManager.Update fills it while the game runs, and the console
        // header reports it as a percentage.
        ui.imgs.img_bar = Obj("img_bar", game).AddComponent<Image>();
        ui.imgs.img_bar.fillAmount = 0;
        ui.txts.txt_level = Txt("txt_level", game);
        ui.txts.txt_nextLevel = Txt("txt_nextLevel", game);
        // The markers start hidden; UIManager's placeMarker moves one and shows it.
        ui.txts.txt_25 = Txt("txt_25", game, "25%", false);
        ui.txts.txt_50 = Txt("txt_50", game, "50%", false);
        ui.txts.txt_75 = Txt("txt_75", game, "75%", false);
        ui.txts.txt_best = Txt("txt_best", game, "BEST", false);
        player.gamesLabel = Txt("gamesLabel", game, "", false);
        Btn("btn_restartLevel", game, gameManager.RestartButtonOnClick);

        // Panels made with Panel start hidden, while pnl_menu and pnl_game, made with Obj, both
        // start shown.
        ui.panels.pnl_continue = Panel("pnl_continue", canvas.transform);
        Btn("btn_continue", ui.panels.pnl_continue.transform, gameManager.OnContinueButtonClick);
        Btn("btn_noThanks", ui.panels.pnl_continue.transform, ui.openRestartPanel);
        ui.panels.pnl_restart = Panel("pnl_restart", canvas.transform);
        // A lambda passes the argument a method group can't: false here, where the rewarded ad's
        // callback in AdManager passes true.
        Btn("btn_restart", ui.panels.pnl_restart.transform, () => gameManager.resetGame(false));
        ui.panels.pnl_endGame = Panel("pnl_endGame", canvas.transform);
        Btn("btn_endGame", ui.panels.pnl_endGame.transform, () => { gameManager.resetGame(false); gameManager.SubmitAfterEndGame(); });

        ui.panels.pnl_rate = Panel("pnl_rate", canvas.transform);
        ui.rateStars = Obj("rate_stars", ui.panels.pnl_rate.transform);
        rateManager.starHolder = Obj("stars", ui.rateStars.transform).transform;
        rateManager.filledStar = new Sprite { name = "filled" };
        rateManager.emptyStar = new Sprite { name = "empty" };
        // star is declared inside the loop, so each listener captures its own button; capturing i
        // would see the one shared loop variable, which is 5 by the time any star is clicked.
        for (int i = 0; i < 5; i++)
        {
            Button star = Btn("btn_star" + i, rateManager.starHolder);
            star.gameObject.AddComponent<Image>().sprite = rateManager.emptyStar;
            star.onClick.AddListener(() => rateManager.OnClickStarButton(star));
        }
        ui.btns.btn_rate = Btn("btn_rate", ui.rateStars.transform, rateManager.OnClickRateButton);
        Btn("btn_close", ui.panels.pnl_rate.transform, rateManager.CloseAndroidPopup);
        ui.rateFeedback = Obj("rate_feedback", ui.panels.pnl_rate.transform);
        InputField review = Obj("input_review", ui.rateFeedback.transform).AddComponent<InputField>();
        // The listeners drop the text argument and pass the field itself; the console's type
        // command fires both events.
        review.onValueChanged.AddListener(text => rateManager.OnInputChangeReview(review));
        review.onEndEdit.AddListener(text => rateManager.OnInputEndReview(review));
        ui.btns.btn_submit = Btn("btn_submit", ui.rateFeedback.transform, rateManager.OnClickSubmitButton);
        ui.rateFeedback.SetActive(false);

        ui.handAnimation = Obj("handAnimation", canvas.transform);
        ui.txts.successRate = Txt("txt_successRate", canvas.transform, "", false);
        Invincible invincible = Obj("Invincible", canvas.transform).AddComponent<Invincible>();
        // Built hidden; Invincible.ShowinvincibleLabel shows it, and Invincible's Update hides it
        // again on any frame where SdkManager.isInvinCible is false.
        invincible.label = Txt("txt_invincible", invincible.transform, "无敌", false).gameObject;
    }

    /// <summary>
    /// Root, then Body with the Obstacle, a renderer, a Rigidbody handed to obstacle.rigid and a
    /// solid box, then a Trigger child with a trigger box; CameraController looks for the Obstacle
    /// on the trigger's parent, which is Body.
    /// </summary>
    static GameObject ObstaclePrefab(string name, Transform holder)
    {
        GameObject root = Obj(name, holder);
        GameObject body = Obj("Body", root.transform);
        Obstacle obstacle = body.AddComponent<Obstacle>();
        body.AddComponent<MeshRenderer>();
        obstacle.rigid = body.AddComponent<Rigidbody>();
        Box(body, Vector3.one, false);
        Box(Obj("Trigger", body.transform), Vector3.one, true);
        return root;
    }

    /// <summary>
    /// SetParent keeps local values, then x, y and z become the local position; with a null parent
    /// the object is a root, which the next LoadScene destroys unless it is kept.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Panel(string name, Transform parent)
    {
        GameObject panel = Obj(name, parent);
        panel.SetActive(false);
        return panel;
    }

    static void Box(GameObject go, Vector3 size, bool isTrigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick = null)
    {
        Button button = Obj(name, parent).AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// With active false the object is inactive at once, so its Text stays out of the console
    /// listing until it is shown.
    /// </summary>
    static Text Txt(string name, Transform parent, string text = "", bool active = true)
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        label.gameObject.SetActive(active);
        return label;
    }
}

using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The game's scenes and prefabs as Unity's scene and prefab files would hold them.
/// </summary>
public static class Scenes
{
    static readonly IslandUpgradeItemType[] ItemTypes = (IslandUpgradeItemType[])Enum.GetValues(typeof(IslandUpgradeItemType));

    static GameObject coinsGainAnim;
    static GameObject buildEffect;
    static GameObject[] lastingObjects;

    public static void Register()
    {
        coinsGainAnim = Engine.Prefab("CoinsGainAnim", go => go.AddComponent<ParticleSystem>().emission.SetBursts(new[]
        {
            new ParticleSystem.Burst(0f, 10), new ParticleSystem.Burst(0.1f, 10)
        }));
        buildEffect = Engine.Prefab("BuildEffect", go =>
        {
            go.AddComponent<SpriteRenderer>().sprite = Sprite("build_effect");
            go.AddComponent<IslandBuildAnim>();
            Set(go.AddComponent<Animator>(), "clipLength", 1f, "clipEndEvent", "OnBuildFinish");
        });
        lastingObjects = new[]
        {
            Engine.Prefab("GameCoreData", go => go.AddComponent<GameCoreData>()),
            Engine.Prefab("IslandUpgradeManager", go => Set(go.AddComponent<IslandUpgradeManager>(),
                "configText", Resources.Load<TextAsset>("Configs/island_upgrade"),
                "itemSpriteses", ItemTypes.Select(ItemSprites).ToArray())),
            Engine.Prefab("AdBridge", go => Obj("AndroidAdBridge", go.transform).AddComponent<AndroidAdBridge>()),
            Engine.Prefab("ActivityLog", go => go.AddComponent<ActivityLog>()),
        };
        Engine.RegisterAsset("Sounds/dialog_appear", new AudioClip { name = "dialog_appear" });
        Engine.RegisterAsset("Dialogs/IslandShopDialog", Engine.Prefab("IslandShopDialog", IslandShopDialog));
        Engine.RegisterAsset("Dialogs/AttackWinDialog", Engine.Prefab("AttackWinDialog", AttackWinDialog));
        Engine.RegisterAsset("Dialogs/LoadingPanel", Engine.Prefab("LoadingPanel", go =>
        {
            go.AddComponent<Canvas>();
            go.AddComponent<LoadingDialog>();
            Image("Spinner", go.transform, "loading");
        }));
        Engine.RegisterScene("Splash", Splash);
        Engine.RegisterScene("Home", Home);
        Engine.RegisterScene("Game", Game);
    }

    static IslandItemSpritePair ItemSprites(IslandUpgradeItemType type)
    {
        Func<string, Sprite[]> sprites = kind => Enumerable.Range(1, 5).Select(level => Sprite(type + kind + level)).ToArray();
        return new IslandItemSpritePair
        {
            itemType = type, sprites = sprites("_"), unlockedIcons = sprites("_icon_"), shadeIcons = sprites("_shade_")
        };
    }

    static void Splash()
    {
        Camera();
        Set(Add<DontDestroyLoader>("DontDestroyLoader"), "prefabs", lastingObjects);
        Add<SplashController>("SplashController");
    }

    static void Home()
    {
        Camera();
        var island = Add<IslandBuilder>("Island");
        Func<string, float, float, SpriteRenderer> item = (name, x, y) =>
        {
            var renderer = Add<SpriteRenderer>(name, island.transform);
            renderer.transform.position = new Vector3(x, y, 0);
            return renderer;
        };
        var men = new GameObject[5];
        for (int i = 0; i < men.Length; i++)
        {
            men[i] = item("Man" + (i + 1), i - 2, -2).gameObject;
            men[i].GetComponent<SpriteRenderer>().sprite = Sprite("man");
            men[i].SetActive(false);
        }
        Set(island, "tree", item("Tree", -2, 1), "house", item("House", 0, 1), "lighthouse", item("Lighthouse", 2, 1),
            "boat", item("Boat", 0, -3),
            "men", men, "buildIslandAnimPrefab", buildEffect);

        Transform canvas = Add<Canvas>("HomeCanvas").transform;
        var home = Add<HomeController>("HomeController", canvas);
        var spin = Add<HomeSpin>("HomeSpin", canvas);
        var energyBar = Image("EnergyBar", spin.transform, "energy_bar");
        energyBar.rectTransform.sizeDelta = new Vector2(400, 40);
        var coinsPosition = Obj("CoinsAnimPosition", spin.transform).transform;

        var claim = Obj("SpinClaim", canvas, false);
        claim.AddComponent<CanvasGroup>();
        var spinClaim = claim.AddComponent<SpinClaim>();
        Set(spinClaim, "background", Image("Background", claim.transform, "claim_background"),
            "shinning", Image("Shinning", claim.transform, "shinning"), "centerImage", Image("CenterImage", claim.transform, null),
            "messageText", Text("Message", claim.transform), "claimButton", Button("ClaimButton", claim.transform, spinClaim.OnClaim),
            "spriteAttack", Sprite("spin_attack"), "spriteEnergy", Sprite("spin_energy"));
        Set(spin, "wheel", Image("Wheel", spin.transform, "wheel"), "energiesProgress", energyBar,
            "energiesCount", Text("EnergyCount", spin.transform), "energiesRestoreTimeLeft", Text("EnergyRestore", spin.transform),
            "spinClaim", spinClaim, "coinsGainAnimPrefab", coinsGainAnim, "coinsGainAnimPosition", coinsPosition);

        Button("SpinButton", canvas, spin.OnSpinButtonClick);
        Set(home, "islandBuilder", island, "buildButton", Button("BuildButton", canvas, home.OnBuildButtonClicked));
        Button("BuildSmallButton", canvas, home.OnBuildSmallButtonClicked);
        Button("PlayButton", canvas, home.OnPlayButtonClicked);
        Button("SettingsButton", canvas, home.OnSettingsClicked);
    }

    static void Game()
    {
        Camera();
        var controller = Obj("GameController");
        var gameController = controller.AddComponent<GameController>();
        controller.AddComponent<GameplayController>();
        Add<LinePainter>("LinePainter");

        var board = Add<GameBoard>("GameBoard");
        board.transform.position = new Vector3(0, 2, 0);
        Set(gameController, "gameBoard", board);
        Set(board, "swipeDetector", board.gameObject.AddComponent<SwipeDetector>(), "cellPrefabs", new[]
        {
            null, Cell("Obstacle", true), Cell("Player"), Cell("Enemy", pirate: true), Cell("FinalBoss", pirate: true),
            Cell("Danger"), Cell("OneTimeTrap")
        });

        var hint = Obj("HintZone");
        hint.tag = "SensitiveZone";
        hint.transform.position = new Vector3(0, -3, 0);
        var zoneCollider = hint.AddComponent<BoxCollider2D>();
        zoneCollider.size = new Vector2(4, 1);
        zoneCollider.isTrigger = true;
        var path = hint.AddComponent<PathCreator>();
        path.pathInfo.points = new[] { new Vector2(-2, -3), new Vector2(2, -3) };
        Set(hint.AddComponent<SensitiveZone>(), "pathCreator", path);

        Transform canvas = Add<Canvas>("GameCanvas").transform;
        Button("BackButton", canvas, gameController.OnBackClicked);
        Button("RestartButton", canvas, gameController.OnRestartClicked);
        Button("PauseButton", canvas, gameController.OnPauseClicked);
    }

    static GameObject Cell(string name, bool solid = false, bool pirate = false)
    {
        return Engine.Prefab(name, go =>
        {
            go.AddComponent<SpriteRenderer>().sprite = Sprite(name.ToLowerInvariant());
            if (solid) go.AddComponent<BoxCollider2D>();
            if (pirate) Set(go.AddComponent<Pirate>(), "hitSprite", Sprite(name.ToLowerInvariant() + "_hit"));
        });
    }

    static void IslandShopDialog(GameObject go)
    {
        go.AddComponent<Canvas>();
        var panel = Obj("Panel", go.transform).AddComponent<RectTransform>();
        var group = Engine.Prefab("IslandShopItemGroup", g => Set(g.AddComponent<IslandShopItemGroup>(), "shopItems",
            Enumerable.Range(1, 5).Select(i => ShopItem(g.transform, i)).ToArray()));
        Set(go.AddComponent<IslandShopDialog>(), "maskImage", Image("Mask", go.transform, "mask"), "panelTransform", panel,
            "contentTransform", Obj("Content", panel).AddComponent<RectTransform>(), "shopGroupPrefab", group.GetComponent<IslandShopItemGroup>());
    }

    static IslandShopItem ShopItem(Transform group, int index)
    {
        var go = Image("Item" + index, group, "item_frame").gameObject;
        var item = go.AddComponent<IslandShopItem>();
        go.AddComponent<Button>().onClick.AddListener(item.OnItemClicked);
        return Set(item, "itemImage", Image("Icon", go.transform, null), "checkmarkImage", Image("Checkmark", go.transform, "checkmark"),
            "coinText", Text("Price", go.transform));
    }

    static void AttackWinDialog(GameObject go)
    {
        go.AddComponent<Canvas>();
        var dialog = go.AddComponent<AttackWinDialog>();
        Transform container = Obj("Container", go.transform).transform;
        Button("CloseButton", container, dialog.OnCloseClicked);
        Set(dialog, "dialogContainer", container, "shinning", Image("Shinning", container, "shinning"),
            "centerImage", Image("CenterImage", container, "victory_center"), "titleImage", Image("TitleImage", container, "victory_title"),
            "weaponImage", Image("WeaponImage", container, "weapon"), "titleText", Text("TitleText", container, "Victory"),
            "coinsRewardText", Text("CoinsReward", container), "continueButton", Button("ContinueButton", container, dialog.OnContinueClick),
            "coinsGainAnimPrefab", coinsGainAnim, "coinsGainAnimPosition", container);
    }
}

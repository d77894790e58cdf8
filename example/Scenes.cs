/*
 * Builds every level and prefab of the game as plain GameObjects and hands their layout delegates
 * to Engine.AddLevel and Engine.AddPrefab. Register must run before Engine.Start, since Start
 * looks each level up by the name registered here and throws for an unknown one. A level's
 * delegate runs whenever the engine loads that level. A prefab's delegate runs the first time
 * Resources.Load asks for its path. The layouts share a few helpers: Make, Gui, Text, Body and
 * Face create objects, while Texture, Clip and Material load blank assets through Resources.Load
 * and Mesh creates an empty named mesh.
 */
using System;
using UnityEngine;

/// <summary>
/// Lays out what the editor's scene and prefab files hold in Unity: for each level and prefab only
/// the objects, components and inspector values that the scripts look up or need. Art is blank.
/// Levels in build order: Logo, Splash, Menu, ModeSelect, Options, Credits, Achievements, Game,
/// GameOver.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The order of these calls sets each level's index, from Logo at 0 to GameOver at 8, which
        // is what Application.LoadLevel(int) and Application.loadedLevel use.
        Engine.AddLevel("Logo", () => Make("Logo").AddComponent<Logo>());
        Engine.AddLevel("Splash", () => Make("Splash").AddComponent<Splash>());
        Engine.AddLevel("Menu", Menu);
        Engine.AddLevel("ModeSelect", ModeSelect);
        Engine.AddLevel("Options", Options);
        Engine.AddLevel("Credits", Credits);
        Engine.AddLevel("Achievements", () => Make("Achievements").AddComponent<AchievementsScreen>());
        Engine.AddLevel("Game", Game);
        Engine.AddLevel("GameOver", GameOver);

        // Each kind gives two prefabs with the same GameObjectType: "Red" gives SwakRed under both
        // "Swak/Prefabs/Red" and "Swak/Prefabs/RedZombie". Enum.Parse throws for any kind that has
        // no matching member. Each lambda captures its own iteration's kind and type, so every
        // builder keeps the kind it was registered with.
        foreach (string kind in new[] { "Green", "Blue", "Red", "Spike", "Bomb" })
        {
            GameObjectType type = (GameObjectType)Enum.Parse(typeof(GameObjectType), "Swak" + kind);
            Engine.AddPrefab("Swak/Prefabs/" + kind, () => Swak(kind, type));
            Engine.AddPrefab("Swak/Prefabs/" + kind + "Zombie", () => Swak(kind + "Zombie", type));
        }
        // Gold is registered alone, so it has no Zombie variant.
        Engine.AddPrefab("Swak/Prefabs/Gold", () => Swak("Gold", GameObjectType.SwakGold));
        // The boss has its own builder, because it needs guns and a morphing face instead of idle
        // meshes.
        Engine.AddPrefab("Swak/Prefabs/Swako", () => Swako("Swako"));
        Engine.AddPrefab("Swak/Prefabs/SwakoZombie", () => Swako("SwakoZombie"));
        foreach (string kind in new[] { "Fury", "Focus", "Heal", "Time", "Ammo" })
        {
            // Bonuses reuse the Swak builder, which switches to the bonus layout when the type
            // compares at or above BonusFury.
            GameObjectType type = (GameObjectType)Enum.Parse(typeof(GameObjectType), "Bonus" + kind);
            Engine.AddPrefab("Bonus/Prefabs/" + kind, () => Swak(kind, type));
        }
    }

    private static void Menu()
    {
        Make("Menu").AddComponent<Menu>();
        string[] buttons = { "Play", "Options", "Credits", "Achievements" };
        string[] screens = { "ModeSelect", "Options", "Credits", "Achievements" };
        for (int i = 0; i < buttons.Length; i++)
        {
            // Centred, 160 x 50 px, at 336, 264, 192 and 120 px from the bottom.
            Button button = Gui(buttons[i] + "Button", 0.5f, 0.7f - i * 0.15f, new Rect(-80, -25, 160, 50), "Buttons/Textures/" + buttons[i]).gameObject.AddComponent<Button>();
            // buttons and screens are parallel arrays, so the button at index i loads the screen
            // at index i; for example, Play opens ModeSelect.
            button.screenToLoad = screens[i];
            button.textureHover = Texture("Buttons/Textures/" + buttons[i] + "Hover");
            button.loadingTexture = Texture("GUI/loading");
            button.clickedSound = Clip("Sounds/Fx/Click");
        }
        // 50 x 50 px, centred at 720, 48 and 776, 48.
        Toggle(Gui("MusicButton", 0.9f, 0.1f, new Rect(-25, -25, 50, 50), "Buttons/Textures/Music").gameObject.AddComponent<MusicButton>(), "Music");
        // The Fx button's inset starts 20 px left and is 40 px wide, so it is centred on 0.97 ×
        // 800 = 776 px and spans 756 to 796 px, inside the 800 px screen.
        Toggle(Gui("FxButton", 0.97f, 0.1f, new Rect(-20, -25, 40, 50), "Buttons/Textures/Fx").gameObject.AddComponent<FxButton>(), "Fx");
    }

    private static void Toggle(ToggleButton button, string name)
    {
        // Only the hover and off textures are set here; the normal texture was already set when
        // Gui created the button.
        button.textureHover = Texture("Buttons/Textures/" + name + "Hover");
        button.textureOff = Texture("Buttons/Textures/" + name + "Off");
        button.textureOffHover = Texture("Buttons/Textures/" + name + "OffHover");
    }

    private static void ModeSelect()
    {
        // The mode boxes here are world objects with colliders rather than GUITextures, so this
        // level needs a camera to turn screen taps into rays.
        Make("ModeSelect").AddComponent<Menu2>();
        Camera();
        string[] boxes = { "ArcadeButton", "TimeTrialButton", "ZombieButton" };
        string[] scores = { "ArcadeHighScore", "TimeTrialHighScore", "ZombieHighScore" };
        for (int i = 0; i < boxes.Length; i++)
        {
            // 4 x 3 world units, centred on the screen at 160, 400 and 640 px across, 240 up.
            GameObject box = Make(boxes[i], new Vector3(-5 + i * 5, 0, 0));
            // The material's name, for example "ArcadeButton", is what Show prints in brackets
            // after the object.
            box.AddComponent<MeshRenderer>().material = Material("Buttons/Materials/" + boxes[i]);
            box.AddComponent<BoxCollider>().size = new Vector3(4, 3, 1);
            BoxButton button = box.AddComponent<BoxButton>();
            button.screenToLoad = "Game";
            button.loadingTexture = Texture("GUI/loading");
            button.clickedSound = Clip("Sounds/Fx/Click");
            // Each score text sits under its box at 0.2, 0.5 or 0.8 of the width: 160, 400 and 640
            // px across, and 0.2 × 480 = 96 px up.
            Text(scores[i], 0.2f + i * 0.3f, 0.2f);
        }
    }

    private static void Options()
    {
        Make("Options").AddComponent<Options>();
        Camera();
        for (int i = 1; i <= 6; i++)
        {
            // Two rows of three, centred at 160, 400 and 640 px across, 312 and 120 px up.
            GameObject thumb = Make("Thumb" + i, new Vector3(-5 + (i - 1) % 3 * 5, i <= 3 ? 1.5f : -2.5f, 0));
            // All six thumbnails start with the Locked material, whatever their state.
            thumb.AddComponent<MeshRenderer>().material = Material("Thumbs/Materials/Locked");
            thumb.AddComponent<BoxCollider>().size = new Vector3(4, 3, 0.2f);
        }
        // The tag keeps the default origin position and has no material.
        GameObject tag = Make("SelectedTag");
        tag.AddComponent<MeshRenderer>();
        tag.AddComponent<UnityEngine.Animation>();
    }

    private static void Credits()
    {
        Make("CreditsScreen").AddComponent<Credits>();
        // At viewport 0, 0 with an 800 × 480 inset, the background fills the whole 800 × 480
        // screen.
        Gui("Background", 0, 0, new Rect(0, 0, 800, 480), "Screens/Credits");
        Text("Credits", 0.5f, 0);
    }

    private static void Game()
    {
        Make("Game").AddComponent<Game>();
        // UserInput sits on the camera object, so it exists only in the Game level.
        Camera().gameObject.AddComponent<UserInput>();
        // At z = 1 the background lies behind the z = 0 plane where the swaks move.
        Make("Background", new Vector3(0, 0, 1)).AddComponent<MeshRenderer>();
        // The sides launch up and across the screen, the top drops the gold swak and holds the boss,
        // the bottom throws bonuses up; whatever falls lands in the kill box below the screen.
        Spawner("SpawnerLeft", new Vector3(-9, -4, 0), 50, 70, 12, 14, SpawnMode.Random, 1);
        // The right spawner's angle range is the left's reflected about 90: 180 − 70 = 110 and 180
        // − 50 = 130.
        Spawner("SpawnerRight", new Vector3(9, -4, 0), 110, 130, 12, 14, SpawnMode.Random, 1);
        // Both ranges are zero and the mode is None, so this spawner is set up to launch nothing
        // by itself.
        Spawner("SpawnerTop", new Vector3(0, 6, 0), 0, 0, 0, 0, SpawnMode.None, 1);
        Spawner("SpawnerBottom", new Vector3(0, -6, 0), 80, 100, 12, 14, SpawnMode.Random, 0.5f);
        // The camera shows 480 / 48 / 2 = 5 world units above and below centre. The box's 2-unit
        // height around y = −9 spans −10 to −8, below the screen. Its 40-unit width covers far
        // more than the 800 / 48 ≈ 16.7 units of screen width.
        GameObject killBox = Make("KillBox", new Vector3(0, -9, 0));
        BoxCollider trigger = killBox.AddComponent<BoxCollider>();
        trigger.size = new Vector3(40, 2, 10);
        // As a trigger, the box gets OnTriggerEnter once for each non-trigger collider that comes
        // to overlap it.
        trigger.isTrigger = true;
        killBox.AddComponent<KillBox>();

        foreach (string icon in new[] { "Focus", "Fury", "Poison", "Pumpkin", "Zombify" })
            Gui(icon, 0, 1, new Rect(10, -60, 50, 50), "GUI/" + icon).enabled = false;
        Text("Score", 0.95f, 0.95f).text = "0";
        GameObject successBar = Gui("SuccessBar", 0, 0, new Rect(10, 10, 300, 40), "GUI/bar").gameObject;
        // Each Gui element keeps its own viewport position and inset; parenting only groups the
        // element under its bar.
        Gui("Life", 0, 0, new Rect(12, 12, 36, 36), "GUI/life2").transform.parent = successBar.transform;
        Gui("Bar", 0, 0, new Rect(50, 20, 130, 20), "GUI/barFill").transform.parent = successBar.transform;
        GUIText perfect = Text("PerfectText", 0.2f, 0.12f);
        perfect.text = "Perfect!";
        perfect.enabled = false;
        perfect.transform.parent = successBar.transform;
        GameObject timer = Make("Timer");
        Text("TimerText", 0.5f, 0.95f).transform.parent = timer.transform;
        GameObject ammoBar = Gui("AmmoBar", 1, 0, new Rect(-130, 10, 120, 40), "GUI/ammo").gameObject;
        Gui("Bar", 1, 0, new Rect(-125, 20, 110, 20), "GUI/barFill").transform.parent = ammoBar.transform;
        GameObject zombieBar = Gui("ZombieBar", 0, 0, new Rect(10, 10, 300, 40), "GUI/bar").gameObject;
        Gui("Life", 0, 0, new Rect(12, 12, 36, 36), "GUI/zombie0").transform.parent = zombieBar.transform;
        // The zombie bar's fill starts 0 px wide, while the success bar's fill starts 130 px wide.
        Gui("Bar", 0, 0, new Rect(50, 20, 0, 20), "GUI/barFill").transform.parent = zombieBar.transform;
        foreach (GameObject bar in new[] { successBar, timer, ammoBar, zombieBar })
            bar.SetActiveRecursively(false);

        foreach (string fx in new[] { "Combo1", "Combo2", "Combo3", "Combo4", "Combo5", "Wave", "Wave2" })
            Make(fx).AddComponent<ParticleSystem>();
        // The inner Make("Shot") call runs first, and both objects start at the origin.
        Make("Shot").AddComponent<ParticleSystem>().transform.parent = Make("ShotFx").transform;
        Make("Shot2").AddComponent<ParticleSystem>().transform.parent = Make("ShotFx2").transform;
        Make("Transition").AddComponent<Transition>();
    }

    private static void GameOver()
    {
        Make("GameOver").AddComponent<GameOver>();
        string[] rows = { "GreenText", "BlueText", "RedText", "SpikeText", "SwakoText", "GoldText", "BonusText", "TotalText" };
        for (int i = 0; i < rows.Length; i++)
            Text(rows[i], 0.6f, 0.8f - i * 0.08f);
        // The zombie background and the high-score badge start hidden.
        Gui("BackgroundZombie", 0, 0, new Rect(0, 0, 800, 480), "Screens/GameOverZombie").enabled = false;
        Gui("HighScore", 0.8f, 0.2f, new Rect(-60, -30, 120, 60), "GUI/highscore").enabled = false;
    }

    /// <summary>
    /// A swak, spike, bomb or bonus: kinematic until launched, with the children its Type uses.
    /// </summary>
    private static GameObject Swak(string name, GameObjectType type)
    {
        GameObject root = Body(name, new Vector3(1, 1, 1));
        Swak swak = root.AddComponent<Swak>();
        swak.Type = type;
        // This depends on the enum order: any type at or after BonusFury is treated as a bonus.
        bool bonus = type >= GameObjectType.BonusFury;
        // A bonus gets an empty Animations array, not null, while swaks cycle between two blank
        // idle meshes.
        swak.Animations = bonus ? new Mesh[0] : new[] { Mesh("Idle1"), Mesh("Idle2") };
        if (type == GameObjectType.SwakSpike || type == GameObjectType.SwakBomb)
            swak.TouchAnimation = Mesh("Touch");
        foreach (string child in bonus ? new[] { "Blood", "TextFx" } : new[] { "Splash", "Blood", "Pike", "Smoke" })
            Make(child, root.transform).AddComponent<ParticleSystem>();
        // A bonus shows through its "bonus" child, while a swak gets a trail and a "swak" face
        // child.
        if (bonus)
            Make("bonus", root.transform).AddComponent<MeshRenderer>();
        else
        {
            root.AddComponent<TrailRenderer>();
            Face(root);
        }
        if (type == GameObjectType.SwakBomb)
        {
            GameObject explosion = Make("Explosion", root.transform);
            explosion.AddComponent<ParticleSystem>();
            explosion.AddComponent<UnityEngine.Animation>();
        }
        if (type == GameObjectType.SwakBomb || type == GameObjectType.SwakGold)
        {
            // The one AudioSource holds the fuse clip for a bomb or the gold clip for gold.
            root.AddComponent<AudioSource>().clip = Clip(type == GameObjectType.SwakBomb ? "Sounds/Fx/Fuse" : "Sounds/Fx/Gold");
            if (type == GameObjectType.SwakGold)
                root.AddComponent<ParticleSystem>().enableEmission = false;
        }
        return root;
    }

    /// <summary>
    /// The boss: a 3 x 3 body with guns 1 unit wide at 2.5 units left and right, their shots and
    /// explosions, and a face that morphs between one blank mesh per pose.
    /// </summary>
    private static GameObject Swako(string name)
    {
        GameObject root = Body(name, new Vector3(3, 3, 1));
        Swako swako = root.AddComponent<Swako>();
        swako.Type = GameObjectType.Swako;
        // The boss's Animations stays empty, because its face is driven by MeshMorpher rather than
        // by mesh swaps.
        swako.Animations = new Mesh[0];
        root.AddComponent<AudioSource>();
        UnityEngine.Animation animation = root.AddComponent<UnityEngine.Animation>();
        if (name == "SwakoZombie")
        {
            // The Zombie boss's "Swako" clip re-arms both guns at its end (the stand-in's clips last 1 s).
            AnimationClip clip = new AnimationClip { name = "Swako" };
            // Both events are at the clip's end time, so they fire together.
            clip.AddEvent(new AnimationEvent { functionName = "ResetLeft", time = 1f });
            clip.AddEvent(new AnimationEvent { functionName = "ResetRight", time = 1f });
            // The clip is registered under "Swako", the name that Play has to be given.
            animation.AddClip(clip, "Swako");
        }
        foreach (string child in new[] { "Splash", "Blood" })
            Make(child, root.transform).AddComponent<ParticleSystem>();
        MeshMorpher morpher = Face(root).AddComponent<MeshMorpher>();
        // Animation here is the game's pose enum, which is why the engine component is written out
        // in full elsewhere. Enum.GetNames lists names in value order, so targets[i] matches the
        // pose whose value is i as long as the values run 0, 1, 2 and so on.
        morpher.targets = Array.ConvertAll(Enum.GetNames(typeof(Animation)), Mesh);
        GameObject guns = Make("guns", root.transform);
        foreach (string gun in new[] { "gunLeft", "gunRight" })
        {
            GameObject body = Make(gun, guns.transform);
            // Make placed the gun at its parent's position, which is the origin for a prefab; this
            // line then sets a world x of −2.5 or 2.5.
            body.transform.position = new Vector3(gun == "gunLeft" ? -2.5f : 2.5f, 0, 0);
            body.AddComponent<BoxCollider>();
            body.AddComponent<MeshRenderer>();
            Make("Shot", body.transform).AddComponent<ParticleSystem>();
            Make("Explosion", body.transform).AddComponent<ParticleSystem>();
        }
        return root;
    }

    private static GameObject Body(string name, Vector3 size)
    {
        GameObject root = Make(name);
        // Kinematic bodies are skipped by the physics step, so the body stays where it is put
        // until a script turns this off.
        root.AddComponent<Rigidbody>().isKinematic = true;
        root.AddComponent<BoxCollider>().size = size;
        return root;
    }

    private static GameObject Face(GameObject root)
    {
        // The face child is always named "swak", even on the boss.
        GameObject face = Make("swak", root.transform);
        face.AddComponent<MeshFilter>().mesh = Mesh("Face");
        face.AddComponent<MeshRenderer>();
        return face;
    }

    private static void Spawner(string name, Vector3 position, float minAngle, float maxAngle, float minPower, float maxPower, SpawnMode mode, float timeScale)
    {
        // The spawner only copies its arguments into public fields; the renderer gives it no
        // material.
        GameObject go = Make(name, position);
        go.AddComponent<MeshRenderer>();
        Spawner spawner = go.AddComponent<Spawner>();
        spawner.MinAngle = minAngle;
        spawner.MaxAngle = maxAngle;
        spawner.MinPower = minPower;
        spawner.MaxPower = maxPower;
        spawner.spawnMode = mode;
        spawner.spawnTimeScale = timeScale;
    }

    /// <summary>The orthographic camera, 10 units in front of the z = 0 plane.</summary>
    private static Camera Camera()
    {
        // The camera is at z = −10 looking along +z, so it faces the z = 0 plane.
        return Make("Main Camera", new Vector3(0, 0, -10)).AddComponent<Camera>();
    }

    private static GameObject Make(string name, Vector3 position = new Vector3())
    {
        // New objects join the level being built, or sit outside any scene while a prefab is
        // built.
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    private static GameObject Make(string name, Transform parent)
    {
        // The child starts at its parent's position before being parented, so a child that is
        // never moved has the same world position.
        GameObject go = Make(name, parent.position);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>A GUITexture at a viewport point, with a pixel inset.</summary>
    private static GUITexture Gui(string name, float x, float y, Rect inset, string texture)
    {
        // x and y are fractions of the screen, and the inset is in pixels. The Play button at 0.5,
        // 0.7 with inset −80, −25 has its bottom-left corner at 400 − 80 = 320 px and 336 − 25 =
        // 311 px.
        GUITexture gui = Make(name, new Vector3(x, y, 0)).AddComponent<GUITexture>();
        gui.texture = Texture(texture);
        gui.pixelInset = inset;
        return gui;
    }

    private static GUIText Text(string name, float x, float y)
    {
        GUIText text = Make(name, new Vector3(x, y, 0)).AddComponent<GUIText>();
        // Every text uses the same font and material paths and starts with empty text.
        text.font = (Font)Resources.Load("Fonts/Medium/Arial20", typeof(Font));
        text.material = (Material)Resources.Load("Fonts/Medium/Materials/Arial20", typeof(Material));
        return text;
    }

    /// <summary>
    /// The asset is requested as Texture2D and returned as its base type, Texture.
    /// </summary>
    private static Texture Texture(string path) { return (Texture)Resources.Load(path, typeof(Texture2D)); }

    private static AudioClip Clip(string path) { return (AudioClip)Resources.Load(path, typeof(AudioClip)); }

    private static Material Material(string path) { return (Material)Resources.Load(path, typeof(Material)); }

    /// <summary>
    /// Meshes are not loaded through Resources; each call creates a new empty mesh that carries
    /// only its name.
    /// </summary>
    private static Mesh Mesh(string name) { return new Mesh { name = name }; }
}

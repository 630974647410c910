/*
 * Builds three small levels in code, registers them with Host, and builds the one chosen by the
 * first argument (default 0). It then reads console lines until input ends. Each line is parsed
 * into held axis values and a frame count, those frames are run through Host.Frame at 1/60 s, and
 * the camera and the texts it can see are printed. RegisterLevels must run before any load,
 * because Host.LoadLevel indexes Host.Levels directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: builds the three levels in code (blank placeholder art), loads one, and plays
/// it from typed input lines, printing what the screen shows after each line.
/// </summary>
public static class Program
{
    /// <summary>
    /// The only axis names ReadLine accepts; any other name rejects the whole line.
    /// </summary>
    static readonly string[] Axes = { "MoveX", "MoveY", "TurnX", "TurnY", "TurnX_JS", "TurnY_JS", "Aim", "Fire", "Holster" };
    /// <summary>
    /// Parsing and printing use this culture, so a decimal point is always a dot, whatever the
    /// machine's locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Main(string[] args)
    {
        // Formatting that uses the current culture, such as the vectors joined into strings in
        // PrintScreen, then matches the invariant numbers.
        CultureInfo.CurrentCulture = Inv;
        RegisterLevels();
        // No frame is running yet, so Host.LoadLevel builds the level at once instead of queuing
        // it. A non-numeric argument makes int.Parse throw, and an index past the list makes the
        // list indexer throw.
        Application.LoadLevel(args.Length > 0 ? int.Parse(args[0], Inv) : 0);

        string line;
        // An empty line parses to no axes and one frame, so it advances one frame with every axis
        // at 0 and prints.
        while ((line = Console.ReadLine()) != null)
        {
            Dictionary<string, float> held;
            int frames;
            // A line with an error advances no frames and prints no screen.
            string error = ReadLine(line, out held, out frames);
            if (error != null)
            {
                Console.Error.WriteLine("skipped '" + line + "': " + error);
                continue;
            }
            Hold(held, frames);
            PrintScreen();
        }
    }

    /// <summary>
    /// Holds those axes for that many frames of 1/60 s; every other axis is 0.
    /// </summary>
    public static void Hold(Dictionary<string, float> held, int frames)
    {
        // With frames of 0 nothing runs, but Main still prints the screen. Axes are cleared every
        // frame, so values never carry over from an earlier line.
        for (int i = 0; i < frames; i++)
        {
            Input.ResetAxes();
            foreach (KeyValuePair<string, float> axis in held)
            {
                Input.SetAxis(axis.Key, axis.Value);
            }
            // FixedUpdate runs in 0.02 s steps of accumulated time. After the first 1/60 s frame
            // the total is 0.0167, so no step runs. After the second it is 0.0333, so one step
            // runs and 0.0133 carries over.
            Host.Frame(1f / 60f);
        }
    }

    /// <summary>
    /// Reads "Axis=value ... [frames]"; returns null when read, or what is wrong.
    /// </summary>
    static string ReadLine(string line, out Dictionary<string, float> held, out int frames)
    {
        held = new Dictionary<string, float>();
        frames = 1;
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps
        // between repeated spaces.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < words.Length; i++)
        {
            int eq = words[i].IndexOf('=');
            if (eq < 0)
            {
                // A bare word must be the last one and an unsigned integer, since
                // NumberStyles.None rejects signs. "MoveX=-1 30" holds MoveX at -1 for 30 frames,
                // while "30 MoveX=-1" and "-5" are errors.
                if (i != words.Length - 1 || !int.TryParse(words[i], NumberStyles.None, Inv, out frames))
                {
                    return "'" + words[i] + "' is neither Axis=value nor a frame count at the end";
                }
                continue;
            }
            // The name is the text before the first '='. "Fire=" leaves nothing to parse, so it
            // fails at the number check.
            string name = words[i].Substring(0, eq);
            float value;
            if (Array.IndexOf(Axes, name) < 0)
            {
                return "unknown axis '" + name + "' (axes: " + string.Join(" ", Axes) + ")";
            }
            // NumberStyles.Float allows a sign, a decimal point and an exponent, but no thousands
            // separators.
            if (!float.TryParse(words[i].Substring(eq + 1), NumberStyles.Float, Inv, out value))
            {
                return "'" + words[i] + "' has no number after =";
            }
            // A repeated axis keeps its last value.
            held[name] = value;
        }
        return null;
    }

    static void PrintScreen()
    {
        GameObject cam = GameObject.FindWithTag("MainCamera");
        // Without an object tagged MainCamera nothing is printed, not even the time.
        if (cam == null)
        {
            return;
        }
        Camera view = cam.camera;
        Console.WriteLine("t=" + Time.time.ToString("F2", Inv) + " camera=" + cam.transform.position
            + " forward=" + cam.transform.forward + " fov=" + view.fieldOfView.ToString("0.#", Inv));
        // With a field of view of 80 this is tan 40° ≈ 0.839, the vertical half-extent at distance
        // 1. Horizontally it is scaled by 1280/720 to about 1.49.
        float tanHalf = Mathf.Tan(view.fieldOfView * 0.5f * Mathf.Deg2Rad);
        foreach (GameObject go in Host.Objects)
        {
            TextMesh text = go.GetComponent<TextMesh>();
            // Hidden, inactive, empty or fully transparent texts are skipped.
            if (text == null || !go.activeInHierarchy || string.IsNullOrEmpty(text.text) || text.color.a <= 0f)
            {
                continue;
            }
            // Only where the camera draws it: past the near clip plane and inside the field of view.
            Vector3 seen = cam.transform.InverseTransformPoint(go.transform.position);
            // A HUD text at local (-1.3, -0.69, 1) passes, since 1.3 < 1.49 and 0.69 < 0.839.
            // Anything behind the camera has a negative z and fails the near-plane test.
            if (seen.z < view.nearClipPlane || Mathf.Abs(seen.y) > seen.z * tanHalf
                || Mathf.Abs(seen.x) > seen.z * tanHalf * Screen.width / Screen.height)
            {
                continue;
            }
            Renderer renderer = go.GetComponent<Renderer>();
            // An object without any renderer is still printed; only a disabled one is skipped.
            if (renderer != null && !renderer.enabled)
            {
                continue;
            }
            Transform parent = go.transform.parent;
            // Only the immediate parent's name is prefixed, which tells apart same-named children
            // such as textShadow.
            Console.WriteLine("  " + (parent != null ? parent.name + "/" : "") + go.name + ": " + text.text);
        }
    }

    public static void RegisterLevels()
    {
        // Clearing first lets this run twice without adding duplicates. The order of the Adds
        // gives the indices 0, 1 and 2 that the command-line argument picks.
        Host.Levels.Clear();
        Host.Levels.Add(BuildHunt);
        Host.Levels.Add(BuildFlyover);
        Host.Levels.Add(BuildTestRoom);
    }

    // ---- Level 0: the hunt ----

    public static void BuildHunt()
    {
        // Templates go under the inactive Prefabs root, so Host does not run their behaviours
        // until copies are made.
        Transform prefabs = BuildCity();

        // Effects and the alien shot
        GameObject blood = Make("BloodEffect", prefabs, Vector3.zero);
        blood.AddComponent<ParticleSystem>();
        GameObject impact = Make("ImpactEffect", prefabs, Vector3.zero);
        impact.AddComponent<ParticleSystem>();
        GameObject projectile = Make("Projectile", prefabs, Vector3.zero);
        enemyProjectile shot = projectile.AddComponent<enemyProjectile>();
        shot.m_impactEffect = impact;
        shot.m_impactEffectBlood = blood;
        // The trail is a child of the projectile template, so it travels with each copy.
        Make("trail", projectile.transform, Vector3.zero).AddComponent<TrailRenderer>();

        // Markers: the 3D one over targets and zones, the screen pop-up, and the HUD parts
        GameObject marker = TwoTexts("Marker3D", prefabs, 0.05f);
        marker.AddComponent<faceCameraRotate>();
        GameObject pop = TwoTexts("ScreenPop", prefabs, 0.004f);
        pop.AddComponent<indicatorRotateIn>();
        GameObject ring = Make("HudRing", prefabs, Vector3.zero);
        ring.AddComponent<LineRenderer>();
        ring.AddComponent<hudCircleIndicator>();
        GameObject hudText = Make("HudText", prefabs, Vector3.zero);
        hudText.AddComponent<TextMesh>().color = Color.white;
        GameObject pointer = Make("HudPointer", prefabs, Vector3.zero);
        pointer.AddComponent<MeshRenderer>().material = new Material();

        BuildPlayer(ring, hudText, pointer, blood);

        // Yaw is in degrees about the up axis, and 0 faces +z. Only Alien A may be a commander,
        // and the hunter asks for one commander.
        Alien("Alien A", new Vector3(0f, 0f, 100f), 0f, true, false, projectile);
        Alien("Alien B", new Vector3(-60f, 0f, 60f), -90f, false, true, projectile);
        Alien("Alien C", new Vector3(60f, 0f, 140f), 180f, false, false, projectile);

        GameObject mission = Make("Gameplay", null, Vector3.zero);
        AudioSource music = mission.AddComponent<AudioSource>();
        music.loop = true;
        music.volume = 0f;
        GameplayHunter hunter = mission.AddComponent<GameplayHunter>();
        hunter.m_commanderCount = 1;
        hunter.m_indicator3D = marker;
        hunter.m_indicatorScreenPop = pop;
        hunter.m_musicLevel0 = Clip("musicSeek", 60f);
        hunter.m_musicLevel1 = Clip("musicEscape", 60f);
        hunter.m_musicLevel2 = Clip("musicAlert", 60f);
        // Two escape zones are spheres of radius 10 around the given points.
        Make("Escape", mission.transform, new Vector3(0f, 0f, -60f)).AddComponent<SphereCollider>().radius = 10f;
        Make("Escape", mission.transform, new Vector3(200f, 0f, 0f)).AddComponent<SphereCollider>().radius = 10f;

        // With the player camera at (0, 4.4, 0), the hint sits at local (0, -1.4, 30). That is
        // inside the view, because 1.4 < 30 × 0.839, so the first print shows it.
        GameObject hint = Make("Hint", null, new Vector3(0f, 3f, 30f));
        hint.AddComponent<MeshRenderer>().material = new Material();
        hint.AddComponent<TextMesh>().text = "HOLD AIM TO RAISE THE SCOPE";
        hint.GetComponent<TextMesh>().color = Color.white;
        hint.AddComponent<hintFaderBehavior>();
    }

    static void BuildPlayer(GameObject ring, GameObject hudText, GameObject pointer, GameObject blood)
    {
        // AlienEnemy.Start finds the player by the PlayerSniper tag, so this object must exist
        // before any alien starts.
        GameObject player = Make("Player", null, Vector3.zero, 9, "PlayerSniper");
        player.AddComponent<Rigidbody>();
        Box(player, new Vector3(0f, 2.5f, 0f), new Vector3(1.5f, 5f, 1.5f));
        player.AddComponent<PlayerSimple_Movement>();
        player.AddComponent<PlayerSniper_Stealth>();
        player.AddComponent<PlayerSniper_Movement>();

        // PlayerSniper_Movement.Start finds the children "Camera" and "Rifle" by name and keeps
        // the camera 4.4 units up, so these names and this height go together.
        GameObject cam = Make("Camera", player.transform, new Vector3(0f, 4.4f, 0f), 9, "MainCamera");
        cam.AddComponent<Camera>().fieldOfView = 80f;

        // The HUD plane sits 1 unit in front of the camera: a local x or y of 0.6 is the edge ring.
        GameObject canvas = Make("Canvas", cam.transform, new Vector3(0f, 0f, 1f), 9);
        Text("textShadow", canvas.transform, new Vector3(-1.3f, -0.55f, 0f), Color.white);
        Text("textCrowd", canvas.transform, new Vector3(-1.3f, -0.62f, 0f), Color.white);
        Text("textNotice", canvas.transform, new Vector3(-1.3f, -0.69f, 0f), Color.white);
        Text("textDead", canvas.transform, new Vector3(0f, 0.35f, 0f), Color.red);
        GameObject overlay = Make("deadColorEffect", canvas.transform, new Vector3(0f, 0f, 0.05f), 9);
        overlay.transform.localScale = new Vector3(4f, 2f, 1f);
        overlay.AddComponent<MeshRenderer>().material = new Material();
        // The overlay starts with alpha 0, and it has no TextMesh, so PrintScreen never lists it.
        overlay.GetComponent<Renderer>().material.color = new Color(1f, 0f, 0f, 0f);
        PlayerSniper_2D hud = canvas.AddComponent<PlayerSniper_2D>();
        hud.m_hudCircleNotifyPrefab = ring;
        hud.m_hudTextNotifyPrefab = hudText;
        hud.m_hudPointNotifyPrefab = pointer;

        GameObject rifleObject = Make("Rifle", player.transform, new Vector3(0.7f, 3.9f, 0.7f), 9);
        GameObject model = Make("model", rifleObject.transform, Vector3.zero, 9);
        model.AddComponent<MeshRenderer>().material = new Material();
        // The bolt rests closed: its z works between 0.249 (closed) and 0.631 (open).
        Make("bolt", model.transform, new Vector3(0f, 0.1f, 0.249f), 9);
        Make("bullet", model.transform, new Vector3(0f, 0.05f, 0.4f), 9);
        GameObject scope = Make("scope", rifleObject.transform, Vector3.zero, 9);
        scope.AddComponent<MeshRenderer>().material = new Material();
        scope.GetComponent<Renderer>().material.mainTexture = new Texture2D(1, 1);
        GameObject smoke = Make("particleSmoke", rifleObject.transform, new Vector3(0f, 0.1f, -1.5f), 9);
        smoke.AddComponent<LineRenderer>();
        smoke.AddComponent<lineRendererSmoke>();
        PlayerSniper_Rifle rifle = rifleObject.AddComponent<PlayerSniper_Rifle>();
        // Clip lengths only set the sample counts of silent clips.
        rifle.m_sndGunFire = Clip("gunFire", 1.5f);
        rifle.m_sndBoltOpen = Clip("boltOpen", 0.4f);
        rifle.m_sndBoltClose = Clip("boltClose", 0.4f);
        rifle.m_fxBloodEffect = blood;
    }

    static void Alien(string name, Vector3 position, float yaw, bool commander, bool borderPatrol, GameObject projectile)
    {
        // Aliens are on layer 10. AlienEnemy's sight ray only tests layer 8, so only the ground,
        // the building and the ladder block it.
        GameObject alien = Make(name, null, position, 10);
        alien.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        Box(alien, new Vector3(0f, 3f, 0f), new Vector3(2f, 6f, 2f));
        alien.AddComponent<MeshRenderer>().material = new Material();
        AlienEnemy enemy = alien.AddComponent<AlienEnemy>();
        enemy.m_canBeCommander = commander;
        enemy.m_borderPatrol = borderPatrol;
        enemy.m_projectile = projectile;
        enemy.m_sndFire = Clip("alienFire", 1f);
        // AlienEnemy.Start reads AlienCore with GetComponent, so both must sit on the same object.
        alien.AddComponent<AlienCore>().m_deadTexture = new Texture2D(1, 1);
    }

    // ---- Level 1: the flyover ----

    public static void BuildFlyover()
    {
        // The flyover keeps the city but ignores the returned Prefabs root.
        BuildCity();
        GameObject rig = Make("CameraRig", null, Vector3.zero);
        GameObject cam = Make("Camera", rig.transform, Vector3.zero, 0, "MainCamera");
        cam.AddComponent<Camera>().fieldOfView = 80f;
        cam.AddComponent<worldCameraPanner>();
    }

    // ---- Level 2: the test room ----

    public static void BuildTestRoom()
    {
        Ground();
        // This player has no tag, so nothing that looks up PlayerSniper finds it.
        GameObject player = Make("Player", null, Vector3.zero, 9);
        player.AddComponent<Rigidbody>();
        player.AddComponent<PlayerSimple_Movement>();
        player.AddComponent<PlayerSimple_Camera>();
        GameObject cam = Make("Camera", player.transform, new Vector3(0f, 4.4f, 0f), 0, "MainCamera");
        cam.AddComponent<Camera>().fieldOfView = 80f;
    }

    // ---- Shared parts ----

    /// <summary>
    /// Ground, building with ladder, Lightsys, Nodesys and Citysys with its walker prefab; returns
    /// the inactive "Prefabs" root.
    /// </summary>
    static Transform BuildCity()
    {
        Transform prefabs = Make("Prefabs", null, Vector3.zero).transform;
        // The root is deactivated before anything is placed under it, so no template starts
        // running.
        prefabs.gameObject.SetActive(false);

        Ground();
        // The building's box is centred on its origin, so it spans y 0 to 30 and x and z 30 to 50.
        // The ladder's foot is at world (40, 0, 29), one unit outside the -z face, and its top is
        // at roof height 30.
        GameObject building = Make("Building", null, new Vector3(40f, 15f, 40f), 8);
        Box(building, Vector3.zero, new Vector3(20f, 30f, 20f));
        GameObject ladder = Make("Ladder", building.transform, new Vector3(0f, -15f, -11f), 8);
        ladderBehavior steps = ladder.AddComponent<ladderBehavior>();
        steps.m_ladderStart = Vector3.zero;
        steps.m_ladderEnd = new Vector3(0f, 30f, 0f);
        // The wall normal points out of the -z face, which is the side the player steps off toward
        // at the foot.
        steps.m_wallNormal = new Vector3(0f, 0f, -1f);

        GameObject lights = Make("Lightsys", null, Vector3.zero, 0, "Lightsys");
        worldEnvironmentUpdater environment = lights.AddComponent<worldEnvironmentUpdater>();
        environment.m_timeOfDay = 1400f;
        environment.m_lightSun = Make("Sun", lights.transform, Vector3.zero).AddComponent<Light>();
        environment.m_lightSecondaryWarm = Make("Warm", lights.transform, Vector3.zero).AddComponent<Light>();
        environment.m_lightSecondaryCold = Make("Cold", lights.transform, Vector3.zero).AddComponent<Light>();

        // Six nodes on a ring of radius 80 around (0, 0, 20); the building blocks some links.
        GameObject nodes = Make("Nodesys", null, Vector3.zero, 0, "Nodesys");
        // Node 0 is at (0, 1, 100) and node 1 at (69.3, 1, 60). A link passing x and z 30 to 50
        // crosses the building.
        for (int i = 0; i < 6; i++)
        {
            float angle = i * 60f * Mathf.Deg2Rad;
            Vector3 at = new Vector3(80f * Mathf.Sin(angle), 1f, 20f + 80f * Mathf.Cos(angle));
            Make("Node" + i, nodes.transform, at).AddComponent<cityWalkerNode>();
        }

        GameObject walker = Make("Walker", prefabs, Vector3.zero);
        // The walker's collider sits on a layer-13 child body, not on the prefab root.
        Box(Make("body", walker.transform, Vector3.zero, 13), new Vector3(0f, 3f, 0f), new Vector3(1f, 6f, 1f));
        GameObject city = Make("Citysys", null, Vector3.zero, 0, "Citysys");
        city.AddComponent<walkerActors>().m_walkerPrefab = walker;
        return prefabs;
    }

    static void Ground()
    {
        // A 1-unit-thick box centred at y -0.5 puts the ground's top surface at y 0.
        Box(Make("Ground", null, Vector3.zero, 8), new Vector3(0f, -0.5f, 0f), new Vector3(600f, 1f, 600f));
    }

    /// <summary>
    /// The parent is set before the local position, so the position is relative to the parent, or
    /// to the world when the parent is null. The tag is only set when one is given.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition, int layer = 0, string tag = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        go.layer = layer;
        if (tag != null)
        {
            go.tag = tag;
        }
        return go;
    }

    static void Box(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
    }

    static TextMesh Text(string name, Transform parent, Vector3 localPosition, Color color)
    {
        // The text takes its parent's layer, so HUD texts stay on layer 9 with the canvas.
        TextMesh text = Make(name, parent, localPosition, parent.gameObject.layer).AddComponent<TextMesh>();
        text.color = color;
        return text;
    }

    /// <summary>A root with the textFront and textShadow children the markers write to.</summary>
    static GameObject TwoTexts(string name, Transform parent, float shadowOffset)
    {
        GameObject root = Make(name, parent, Vector3.zero);
        Text("textFront", root.transform, Vector3.zero, Color.white);
        // The shadow is shifted right, down and back by the same offset.
        Text("textShadow", root.transform, new Vector3(shadowOffset, -shadowOffset, shadowOffset), Color.black);
        return root;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // Samples are seconds × 44100, truncated: mono at 44100 Hz, not streamed. For example, 1.5
        // s gives 66150 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}

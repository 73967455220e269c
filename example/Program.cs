// The host: does Unity's part for the scripts in src/. It builds the menu (scene 0) and the level
// (scene 1) in code, runs frames, reads the player's input lines from stdin and answers each with
// a status line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

var game = new Game();
string line;
// Stops at the end of input or once Application.Quit clears isPlaying; the check comes before each
// read, so no line after a quit is read.
while (Application.isPlaying && (line = Console.ReadLine()) != null) {
    Console.WriteLine(game.Line(line));
}

/// <summary>
/// Each Load empties the static GameObject.scene and coroutine list, so a new Game or Load replaces
/// any scene that another Game built.
/// </summary>
public class Game {
    /// <summary>
    /// The scene this host built; when it differs from Application.loadedLevel, a script has asked
    /// for another level.
    /// </summary>
    public int level;
    /// <summary>
    /// Found by the Player tag after each build; it is null in the menu, and that turns off the
    /// trigger checks in Frame.
    /// </summary>
    GameObject player;
    /// <summary>
    /// Keys and buttons named on the current frame line; Frame copies this set into Input.held on
    /// each frame.
    /// </summary>
    HashSet<string> keys = new HashSet<string>();
    /// <summary>
    /// Triggers that overlapped the player's box in the previous frame; Frame uses it to tell
    /// entering from staying and leaving.
    /// </summary>
    HashSet<Collider> touching = new HashSet<Collider>();

    public Game() {
        Input.held = new HashSet<string>();
        Load(0);
    }

    /// <summary>
    /// First throws InvalidOperationException when no object in the current scene has the name.
    /// </summary>
    public static GameObject Find(string name) => GameObject.scene.First(o => o.name == name);

    /// <summary>
    /// Returns the first match in scene order and throws when there is none, e.g. Get&lt;Menu&gt;()
    /// in the level.
    /// </summary>
    public static T Get<T>() => All<T>().First();

    /// <summary>
    /// ToList takes a snapshot, so scripts may add objects or components while the result is
    /// walked; inactive objects and disabled scripts are included.
    /// </summary>
    static IEnumerable<T> All<T>() => GameObject.scene.SelectMany(o => o.components).OfType<T>().ToList();

    public void Load(int index) {
        GameObject.scene.Clear();
        MonoBehaviour.coroutines.Clear();
        touching.Clear();
        Time.timeSinceLevelLoad = 0;
        // Setting Application.loadedLevel together with level keeps Line from loading the same
        // scene again.
        level = Application.loadedLevel = index;
        if (index == 0) {
            BuildMenu();
        } else {
            BuildLevel();
        }
        // Looked up after the build because the player object only exists once BuildLevel has made
        // it.
        player = GameObject.FindGameObjectWithTag("Player");
        // Every script gets Awake before any script gets Start, including scripts on inactive
        // objects.
        foreach (var script in All<MonoBehaviour>()) {
            Send(script, "Awake");
        }
        foreach (var script in All<MonoBehaviour>()) {
            Send(script, "Start");
        }
    }

    /// <summary>
    /// The parent is set before the position because the position setter stores the offset from the
    /// parent; a parent set afterwards would shift the object by the parent's position.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, string tag = "Untagged", GameObject parent = null, bool active = true) {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y, z);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The trigger box stands at (x, 0, z), size wide and deep and 2 high; against the player's
    /// 1-wide box the reach on x and z is (1 + size) / 2, e.g. 1.5 for the default size of 2.
    /// </summary>
    static GameObject Trigger(string name, float x, float z, string tag = "Untagged", float size = 2) {
        var o = Obj(name, x, 0, z, tag);
        var box = o.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(size, 2, size);
        return o;
    }

    /// <summary>
    /// The destination is a separate, unparented object at (toX, 0, toZ).
    /// </summary>
    static TeleportPoint Teleport(string name, float x, float z, float toX, float toZ) {
        var teleport = Trigger(name, x, z).AddComponent<TeleportPoint>();
        teleport.destination = Obj(name + "Destination", toX, 0, toZ).transform;
        return teleport;
    }

    /// <summary>
    /// Only Main starts active; the FullScreen toggle sits under the hidden Options, so it stays
    /// inactive in the hierarchy until Options is shown.
    /// </summary>
    void BuildMenu() {
        var menu = Obj("Menu").AddComponent<Menu>();
        menu.main = Obj("Main");
        menu.options = Obj("Options", active: false);
        menu.credits = Obj("Credits", active: false);
        menu.isFullScreen = Obj("FullScreen", parent: menu.options).AddComponent<Toggle>();
    }

    /// <summary>
    /// Lays out the course along +z from the player at the origin: a checkpoint at z 5, the altar
    /// at 12, the blocking element at 20 and the pit at 28, with the teleports to the sides at x
    /// ±6.
    /// </summary>
    void BuildLevel() {
        var p = Obj("Player", tag: "Player");
        p.AddComponent<Rigidbody>();
        p.AddComponent<BoxCollider>();
        // Hidden children of the player; Status reads them by name.
        Obj("Ritual", parent: p, active: false);
        Obj("WildFire", parent: p, active: false);

        var cam = Obj("Main Camera", 0, 3, -6).AddComponent<CameraMovement>();
        cam.player = p;
        cam.offset = new Vector3(0, 3, -6);
        cam.horizontalSpeed = 2;
        cam.verticalSpeed = 2;
        cam.limitY = 45;

        var movement = p.AddComponent<PlayerMovement>();
        movement.camTransform = cam.transform;
        movement.moveSpeed = 0.1f;
        movement.moveSpeedMultiplier = 2;
        movement.rotationSpeed = 10;
        movement.jumpPower = 5;

        var behaviour = p.AddComponent<PlayerBehaviour>();
        behaviour.energySlider = Obj("EnergySlider").AddComponent<Slider>();
        behaviour.maxEnergy = 100;
        behaviour.consumingEnergyAmount = 5;
        behaviour.timeToDecrement = 0.1f;

        Obj("MiniGameSlider", tag: "MiniGameSlider", active: false).AddComponent<Slider>();
        var bar = Obj("TurboBar").AddComponent<TurboBar>();
        bar.barFiller = Obj("BarFiller").AddComponent<RectTransform>();
        bar.barFiller.rect.height = 100;
        Obj("Hint").AddComponent<ShutDownAfterSeconds>().time = 3;

        Trigger("CheckPoint", 0, 5, "CheckPoint");
        var altar = Trigger("ChargingAltar", 0, 12, "ChargingAltar", 3);
        var charging = altar.AddComponent<ChargingAltarBehaviour>();
        charging.maxRange = 1;
        charging.incrementValue = 0.1f;
        charging.timeToMove = 0.1f;
        charging.lifeSpan = 3;
        altar.AddComponent<Light>().color = new Color(1, 1, 1);
        Trigger("BlockingElement", 0, 20).AddComponent<BlockingElement>().timeBeforeStopFloating = 1;
        Trigger("Pit", 0, 28).AddComponent<GoToCheckPoint>();

        var manager = Obj("GameManager").AddComponent<GameManager>();
        manager.firstCheckPoint = Teleport("Teleport1", -6, 0, -6, 35);
        manager.secondCheckPoint = Teleport("Teleport2", -6, 40, 6, 35);
        manager.thirdCheckPoint = Teleport("Teleport3", 6, 40, 0, -5);
        manager.key1 = Obj("Key1", active: false);
        manager.key2 = Obj("Key2", active: false);
        manager.key3 = Obj("Key3", active: false);
        manager.anim = Obj("Door").AddComponent<Animator>();
        manager.timeLimit = 120;
        manager.time = Obj("Time").AddComponent<Text>();
        manager.gameOver = Obj("GameOver", active: false).AddComponent<Text>();
        manager.ship = Obj("Ship");
    }

    /// <summary>
    /// Finds the method by name, public or not, and does nothing when there is none; Invoke throws
    /// if the args do not fit, and GetMethod throws AmbiguousMatchException when the name is
    /// overloaded.
    /// </summary>
    public static void Send(MonoBehaviour script, string message, params object[] args) {
        script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
    }

    // FixedUpdate and Update go to the enabled scripts of active objects.
    void Each(string message) {
        foreach (var script in All<MonoBehaviour>().Where(s => s.enabled && s.gameObject.activeInHierarchy)) {
            Send(script, message);
        }
    }

    // A trigger message goes to the scripts of both objects, each with the other one's collider.
    static void Both(string message, Collider body, Collider trigger) {
        // The snapshot lets a script add components while it is being told.
        foreach (var script in body.gameObject.components.OfType<MonoBehaviour>().ToList()) {
            Send(script, message, trigger);
        }
        foreach (var script in trigger.gameObject.components.OfType<MonoBehaviour>().ToList()) {
            Send(script, message, body);
        }
    }

    /// <summary>
    /// The ground is the plane y = 0, but only over |x| ≤ 10 and -10 ≤ z ≤ 50; outside that, bodies
    /// keep falling.
    /// </summary>
    static bool OverGround(Vector3 p) => Math.Abs(p.x) <= 10 && p.z >= -10 && p.z <= 50;

    public void Frame() {
        // Last frame's held keys become before, so GetButtonDown fires only on the first frame of
        // a line that names a new key, and GetKeyUp only on the first frame of a line that drops
        // one.
        Input.before = Input.held;
        Input.held = keys;
        // Time advances before any script runs, so the first frame after Load already sees 0.02.
        Time.timeSinceLevelLoad += Time.deltaTime;
        Each("FixedUpdate");

        foreach (var body in All<Rigidbody>().Where(b => b.gameObject.activeInHierarchy)) {
            Vector3 from = body.transform.position;
            // Gravity of 9.81 acts on a unit mass; horizontal velocity is never damped here, so it
            // lasts until a script changes it.
            body.velocity.y -= 9.81f * Time.deltaTime;
            Vector3 to = from + body.velocity * Time.deltaTime;
            // For a body resting on the ground, vy becomes -0.1962 and y would reach about
            // -0.0039, so y and vy are set back to 0 on every frame; a body already below 0 never
            // lands.
            if (from.y >= 0 && to.y < 0 && OverGround(to)) {
                to.y = 0;
                body.velocity.y = 0;
            }
            body.transform.position = to;
        }

        var box = player?.GetComponent<BoxCollider>();
        foreach (var trigger in All<BoxCollider>().Where(c => box != null && c.isTrigger && c.gameObject.activeInHierarchy)) {
            // An axis-aligned test that treats size as the full width and ignores rotation and
            // scale; e.g. the player at z 18.6 against a size-2 trigger at z 20 gives d 1.4 <
            // reach 1.5. The strict < means boxes that only meet at a face do not touch.
            Vector3 d = box.transform.position - trigger.transform.position, reach = (box.size + trigger.size) * 0.5f;
            bool now = Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
            bool was = touching.Contains(trigger);
            if (now) {
                touching.Add(trigger);
                if (!was) {
                    Both("OnTriggerEnter", box, trigger);
                }
                // Stay is sent on the entering frame too, right after Enter.
                Both("OnTriggerStay", box, trigger);
            } else if (was) {
                touching.Remove(trigger);
                Both("OnTriggerExit", box, trigger);
            }
        }

        Each("Update");
        // Coroutines run after Update, so one that waits 0 seconds resumes in the same frame that
        // started it.
        MonoBehaviour.RunCoroutines();
    }

    // Runs one input line: "N word ..." runs N frames with those keys and axes held; any other
    // line calls that public method on each script of the scene that has it.
    public string Line(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0 && int.TryParse(words[0], out int frames)) {
            // Keys and axes are fresh for each frame line and stay held for all of its frames;
            // nothing carries over to the next line unless it is named again.
            keys = new HashSet<string>();
            Input.axes = new Dictionary<string, float>();
            foreach (string word in words.Skip(1)) {
                string[] axis = word.Split('=');
                if (axis.Length == 2) {
                    // Underscores stand for spaces, e.g. Mouse_X=45 sets "Mouse X" to 45; a
                    // malformed number throws FormatException.
                    Input.axes[axis[0].Replace('_', ' ')] = float.Parse(axis[1], CultureInfo.InvariantCulture);
                } else {
                    keys.Add(word);
                }
            }
            // Stops early once a script changes Application.loadedLevel, so no remaining frames
            // run on the old scene.
            for (int i = 0; i < frames && level == Application.loadedLevel; i++) {
                Frame();
            }
        } else if (words.Length > 0) {
            foreach (var script in All<MonoBehaviour>()) {
                // Only public instance methods declared by the script's own class whose parameter
                // count equals the number of remaining words; each word is converted to its
                // parameter type, e.g. "SetSoundVolume 0.4" passes the float 0.4.
                var method = script.GetType().GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                var parameters = method?.GetParameters();
                if (parameters?.Length == words.Length - 1) {
                    method.Invoke(script, parameters.Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                }
            }
        }
        // A level change asked for from either branch is built here, before the status is read.
        if (Application.loadedLevel != level) {
            Load(Application.loadedLevel);
        }
        return Status();
    }

    /// <summary>
    /// Up to two decimals with trailing zeros dropped, in the invariant culture: 119.8 gives
    /// "119.8", -75 gives "-75" and 0.333 gives "0.33".
    /// </summary>
    static string F(params float[] values) => string.Join(",", values.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture)));

    static string V(Vector3 v) => F(v.x, v.y, v.z);

    static string Q(Quaternion q) => F(q.x, q.y, q.z, q.w);

    /// <summary>
    /// Any level other than 0 is reported as the level scene; that branch throws if an object it
    /// reads by name or type is missing.
    /// </summary>
    public string Status() {
        if (level == 0) {
            var menu = Get<Menu>();
            return $"level=0 main={menu.main.activeSelf} options={menu.options.activeSelf} credits={menu.credits.activeSelf} toggle={menu.isFullScreen.isOn} "
                + $"fullScreen={Screen.fullScreen} screen={Screen.width}x{Screen.height} volume={F(AudioListener.volume)}";
        }
        var movement = Get<PlayerMovement>();
        var behaviour = Get<PlayerBehaviour>();
        var altar = Get<ChargingAltarBehaviour>();
        var manager = Get<GameManager>();
        var light = altar.GetComponent<Light>().color;
        var cam = Find("Main Camera").transform;
        return $"level=1 t={F(Time.timeSinceLevelLoad)} pos={V(player.transform.position)} vel={V(player.GetComponent<Rigidbody>().velocity)} "
            + $"moving={movement.movementIsActive} origin={V(movement.origin)} energy={F(behaviour.actualEnergy)} slider={F(behaviour.energySlider.value)} "
            + $"turbo={behaviour.multiplierIsActive} fire={Find("WildFire").activeSelf} ritual={Find("Ritual").activeSelf} altar={F(altar.actualValue)} "
            + $"life={altar.life} light={F(light.r, light.g, light.b)} minigame={Find("MiniGameSlider").activeSelf} "
            + $"keys={manager.key1.activeSelf},{manager.key2.activeSelf},{manager.key3.activeSelf} open={manager.anim.GetBool("Open")} "
            + $"ship={Q(manager.ship.transform.rotation)} time={manager.time.text} over={manager.gameOver.gameObject.activeSelf} "
            + $"hint={Find("Hint").activeSelf} bar={F(Get<TurboBar>().barFiller.localPosition.y)} cam={V(cam.position)} camrot={Q(cam.rotation)}";
    }
}

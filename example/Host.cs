// The engine host's part: runs frames, turns typed commands into input, and prints the screen as text.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    public static TextWriter Output = Console.Out;
    static bool listening;

    /// <summary>Builds everything and shows the main menu's first frames.</summary>
    public static void Start()
    {
        if (!listening) Application.logMessageReceived += (message, stack, type) => Output.WriteLine((type == LogType.Log ? "log: " : type.ToString().ToLower() + ": ") + message);
        listening = true;
        Application.quitRequested = false;
        Scenes.Start();
        Settle();
    }

    public static void Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "click": Point(Tile(w)); Mouse(0); break;
            case "hover": Point(Tile(w)); break;
            case "rclick": Point(Tile(w)); Mouse(1); break;
            case "press": Press(w[1], w.Length > 2 ? (KeyCode)Enum.Parse(typeof(KeyCode), w[2]) : KeyCode.None); break;
            case "set": SetControl(w[1], w[2]); break;
            case "key": Hold(w[1], Number(w[2]), w.Length > 3 ? Number(w[3]) : 1f); break;
            case "drag": Drag(Number(w[1]), Number(w[2]), Number(w[3])); break;
            case "wait": Frames(Number(w[1])); break;
            case "show": Show(); return;
            default: Output.WriteLine("unknown command: " + line); return;
        }
        Settle();
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Ceiling(seconds / Engine.FrameStep - 1e-3); i++) Engine.Step();
    }

    /// <summary>Runs frames until what was started is over: a load, a walk, an attack, an arrow, a
    /// pending Invoke; not while time stands still.</summary>
    public static void Settle()
    {
        Engine.Step();
        Engine.Step();
        for (int i = 0; i < 3000 && Busy(); i++) Engine.Step();
    }

    static bool Busy()
    {
        if (SceneManager.isLoading) return true;
        if (Time.timeScale == 0) return false;
        return Engine.PendingInvokes > 0 || Object.FindObjectsOfType<UnitClass>().Any(u => u.isMoving) || Object.FindObjectOfType<Arrow>()
            || Object.FindObjectsOfType<Animator>().Any(a => a.hasPendingEvents);
    }

    public static GameObject Tile(int x, int y)
    {
        GameObject board = GameObject.FindGameObjectWithTag("Board");
        return board ? board.GetComponentsInChildren<Tile>().Select(t => t.gameObject).FirstOrDefault(t => t.name == "Tile [" + x + "," + y + "]") : null;
    }
    static GameObject Tile(string[] w) { return Tile(int.Parse(w[1]), int.Parse(w[2])); }

    static void Point(GameObject target)
    {
        if (!target) Output.WriteLine("no such tile");
        Input.pointerObject = target;
        Input.pointerOverUI = null;
        Engine.Step();
    }

    static void Mouse(int button)
    {
        Input.SetMouseButton(button, true);
        Engine.Step();
        Input.SetMouseButton(button, false);
        Engine.Step();
    }

    static T Active<T>(string name) where T : Component
    {
        T found = Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
        if (!found) Output.WriteLine("no active " + typeof(T).Name + " named " + name);
        return found;
    }

    static void Press(string name, KeyCode modifier)
    {
        Button button = Active<Button>(name);
        if (!button) return;
        Input.pointerObject = null;
        Input.pointerOverUI = button.gameObject;
        EventSystem.current?.SetSelectedGameObject(button.gameObject);
        Input.SetKey(modifier, true);
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        if (button.isActiveAndEnabled && button.IsInteractable()) button.onClick.Invoke();
        Engine.Step();
        Input.SetKey(modifier, false);
        Input.pointerOverUI = null;
    }

    static void SetControl(string name, string value)
    {
        Selectable control = Active<Selectable>(name);
        if (control is Toggle toggle) toggle.isOn = value == "on" || value == "true";
        else if (control is Slider slider) slider.value = Number(value);
        else if (control is Dropdown dropdown) dropdown.value = int.Parse(value);
        Engine.Step();
    }

    static void Hold(string name, float seconds, float value)
    {
        bool isKey = Enum.TryParse(name, out KeyCode key);
        if (isKey) Input.SetKey(key, true); else Input.SetAxis(name.Replace('_', ' '), value);
        Frames(seconds);
        if (isKey) Input.SetKey(key, false); else Input.SetAxis(name.Replace('_', ' '), 0f);
        Engine.Step();
    }

    static void Drag(float dx, float dy, float seconds)
    {
        Input.SetMouseButton(1, true);
        Input.SetAxis("Mouse X", dx);
        Input.SetAxis("Mouse Y", dy);
        Frames(seconds);
        Input.SetMouseButton(1, false);
        Input.SetAxis("Mouse X", 0f);
        Input.SetAxis("Mouse Y", 0f);
        Engine.Step();
    }

    // ---- the screen as text

    public static void Show()
    {
        var s = new StringBuilder();
        s.AppendLine("== screen at " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s" + (Time.timeScale == 0 ? " (time stands still)" : ""));
        var markers = Object.FindObjectsOfType<MeshRenderer>().Where(r => r.enabled && r.name.StartsWith("BoardHighlight")).Select(r => r.name);
        s.AppendLine("side: " + string.Join(", ", markers) + "; cursor: " + (Cursor.current ? Cursor.current.name : "-")
            + "; camera: " + (Object.FindObjectOfType<Camera>()?.transform.position.ToString() ?? "-"));
        var icons = Object.FindObjectsOfType<Animator>().Where(a => a.name.StartsWith("PhaseIcon"))
            .Select(a => a.name.Substring(9) + (a.GetCurrentAnimatorStateInfo(0).IsName("PhaseActive") ? "*" : ""));
        if (icons.Any()) s.AppendLine("phase icons (* active): " + string.Join(" ", icons));
        s.AppendLine("sounds: " + string.Join(", ", Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.name + "=" + a.clip.name)));
        s.AppendLine("display: " + UnityEngine.Screen.width + " x " + UnityEngine.Screen.height + (UnityEngine.Screen.fullScreen ? " full screen" : " windowed")
            + "; ambient " + RenderSettings.ambientLight.r.ToString("0.00", CultureInfo.InvariantCulture) + "; mixer "
            + string.Join(" ", new[] { "BGMVol", "SFXVol", "EnvVol" }.Select(p => p + "=" + (Scenes.Mixer.GetFloat(p, out float v) ? v.ToString(CultureInfo.InvariantCulture) : "-"))));
        foreach (PlayAnimOnKeyUp launcher in Object.FindObjectsOfType<PlayAnimOnKeyUp>())
            s.AppendLine(launcher.mainProjectile.name + ": " + (launcher.mainProjectile.activeSelf ? "flying" : "hidden"));
        foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            s.AppendLine(body.name + ": spin " + body.angularVelocity + ", motion blur "
                + body.GetComponent<Renderer>().material.GetFloat(Shader.PropertyToID("_MotionAmount")).ToString("0.00", CultureInfo.InvariantCulture));
        foreach (GameObject canvas in Object.FindObjectsOfType<Transform>().Where(t => t.name == "Canvas").Select(t => t.gameObject))
            PrintUI(canvas.transform, 0, s);
        Board(s);
        Output.Write(s.ToString());
    }

    static void PrintUI(Transform t, int depth, StringBuilder s)
    {
        GameObject go = t.gameObject;
        if (!go.activeInHierarchy || (go.name == "Label" && t.parent.GetComponent<Button>() != null)) return;
        string text = null;
        if (go.GetComponent<Button>() is Button b) text = "[" + (go.GetComponentInChildren<TMP_Text>()?.text ?? go.name) + "]" + (b.IsInteractable() ? "" : " (off)");
        else if (go.GetComponent<Toggle>() is Toggle toggle) text = toggle.isOn ? "on" : "off";
        else if (go.GetComponent<Slider>() is Slider slider) text = slider.value.ToString("0.##", CultureInfo.InvariantCulture);
        else if (go.GetComponent<Dropdown>() is Dropdown d) text = string.Join(" | ", d.options.Select((o, i) => i == d.value ? "<" + o.text + ">" : o.text));
        else if (go.GetComponent<TMP_Text>() is TMP_Text tmp) text = "\"" + tmp.text + "\"" + (tmp.color.g < 0.5f && tmp.color.r > 0.5f ? " (red)" : "");
        else if (go.GetComponent<Text>() is Text label) text = "\"" + label.text + "\"";
        else if (go.GetComponent<Image>() is Image image && image.enabled && image.sprite)
            text = "<" + image.sprite.name + ">" + (image.fillAmount < 1 ? " filled " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "");
        s.AppendLine(new string(' ', 2 * depth) + go.name + (text == null ? "" : ": " + text.Replace("\n", " / ")));
        foreach (Transform child in t) PrintUI(child, depth + 1, s);
    }

    static void Board(StringBuilder s)
    {
        if (!GameObject.FindGameObjectWithTag("Board")) return;
        s.AppendLine("board: owner(1/2/.) property(Mine High Blocked Victory Spawn1/2) unit(type team:health) marks(+range r turn x attack p path ! warning)");
        for (int y = Scenes.MapHeight - 1; y >= 0; y--)
        {
            s.Append(y + " ");
            for (int x = 0; x < Scenes.MapWidth; x++)
            {
                Tile tile = Tile(x, y).GetComponent<Tile>();
                string cell = (tile.team == PlayerState.None ? "." : tile.team == PlayerState.Player1 ? "1" : "2")
                    + (tile.tileProp == TilePropertys.None ? "" : tile.tileProp.ToString().Substring(0, 1))
                    + (tile.IsVictoryTile ? "V" : "") + (tile.spawnProp == PlayerState.None ? "" : "S" + ((int)tile.spawnProp + 1));
                if (tile.unit) cell += " " + tile.unit.type.ToString().Substring(0, 2) + ((int)tile.unit.owner + 1) + ":" + tile.unit.GetHealth();
                string marks = (On(tile.MovementRangeEffect) ? "+" : "") + (On(tile.UnitRotationEffect) ? "r" : "") + (On(tile.PossibleAttackEffect) ? "x" : "")
                    + (On(tile.PathStart) || On(tile.PathEnd) || On(tile.PathStraight) || On(tile.Pathcurved) ? "p" : "")
                    + (tile.transform.Cast<Transform>().Any(c => c.name.StartsWith("OpportunityWarning")) ? "!" : "");
                s.Append((cell + (marks == "" ? "" : " " + marks)).PadRight(14));
            }
            s.AppendLine();
        }
        s.Append("  ");
        for (int x = 0; x < Scenes.MapWidth; x++) s.Append(("x=" + x).PadRight(14));
        s.AppendLine();
    }

    static bool On(GameObject effect) { return effect && effect.activeSelf; }
}

// The start: does the Unity player's part for the scripts. It sets the A/B group, loads scene 0 and runs frames while it reads typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const string Help = "commands: hold SECONDS | wait SECONDS | click NAME | screen | quit";

    /// <summary>
    /// dotnet run --project example -- [GROUP]; game logs go to standard error.
    /// </summary>
    public static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : null);
        Console.WriteLine($"group: {ABTestController.test ?? "(none)"}, scene: {SceneManager.GetActiveScene().name}. {Help}");
        string line;
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
        // Unity saves PlayerPrefs when the application quits.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The publisher's A/B assignment is the group given here; the loader scene then loads the
    /// group's scene, which starts on the next frame.
    /// </summary>
    public static void Boot(string group)
    {
        ABTestController.test = group;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Step();
        Host.Step();
        Host.Step();
    }

    public static bool Run(string line)
    {
        var words = line.Trim().Split(' ', 2);
        switch (words[0])
        {
            case "hold":
                Hold(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "wait":
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                Console.WriteLine(Click(words[1]));
                break;
            case "screen":
                Console.Write(Screen());
                break;
            case "quit":
                return false;
            case "":
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
        return true;
    }

    /// <summary>Presses, runs frames for the time held, releases, and runs the release frame.</summary>
    public static void Hold(float seconds)
    {
        Input.SetMouseButton(true);
        Host.Run(seconds);
        Input.SetMouseButton(false);
        Host.Step();
    }

    /// <summary>
    /// A Button's onClick, a Toggle flipped, a Dropdown stepped to its next option, in a frame's UI
    /// event step.
    /// </summary>
    public static string Click(string name)
    {
        var found = Object.FindObjectsOfType<Selectable>().Where(s => s.name == name && Visible(s)).ToList();
        var target = found.FirstOrDefault(s => s.interactable) ?? found.FirstOrDefault();
        switch (target)
        {
            case null:
                return $"no {name} on screen";
            case Selectable s when !s.interactable:
                return $"{name} is not interactable";
            case Button button:
                Host.Step(button.onClick.Invoke);
                break;
            case Toggle toggle:
                Host.Step(() => toggle.isOn = !toggle.isOn);
                break;
            case Dropdown dropdown:
                Host.Step(() => dropdown.value = (dropdown.value + 1) % dropdown.options.Count);
                break;
        }
        // The next frame starts what the click made.
        Host.Step();
        return $"clicked {name}";
    }

    /// <summary>
    /// Every text and bar in view, the screens shown, what can be clicked, the live camera, the
    /// skybox and what is playing.
    /// </summary>
    public static string Screen()
    {
        var s = new StringBuilder();
        foreach (var g in Object.FindObjectsOfType<Graphic>().Where(Visible))
        {
            if (g is Text text) s.AppendLine($"{g.name}: {text.text.Replace("\n", " / ")}");
            if (g is TextMeshProUGUI tmp) s.AppendLine($"{g.name}: {tmp.text.Replace("\n", " / ")}");
        }
        foreach (var slider in Object.FindObjectsOfType<Slider>().Where(Visible))
            s.AppendLine($"{slider.name}: {slider.value:0.00}");
        var canvas = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == "Canvas" && t.parent == null);
        s.AppendLine("screens: " + string.Join(", ", canvas.Cast<Transform>().Where(Visible).Select(t => t.name)));
        s.AppendLine("buttons: " + string.Join(", ", Object.FindObjectsOfType<Selectable>().Where(b => !(b is Slider) && Visible(b)).Select(b =>
            b is Toggle t ? $"{b.name}({(t.isOn ? "on" : "off")})"
            : b is Dropdown d ? $"{b.name}({d.options[d.value].text})"
            : b.interactable ? b.name : $"{b.name}(disabled)")));
        var cameras = Object.FindObjectsOfType<CinemachineVirtualCamera>().Where(c => c.enabled).Select(c => c.name);
        var sky = RenderSettings.skybox;
        s.AppendLine($"camera: {string.Join(", ", cameras)}; skybox: {sky?.name} turned {sky?.GetFloat("_Rotation"):0}");
        var sounds = Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => "sound " + a.clip.name);
        var effects = Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying).Select(p => "effect " + p.name);
        s.AppendLine("playing: " + string.Join(", ", sounds.Concat(effects)));
        return s.ToString();
    }

    /// <summary>Active, and under no hidden CanvasGroup.</summary>
    static bool Visible(Component c)
    {
        if (!c.gameObject.activeInHierarchy) return false;
        for (var t = c.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0) return false;
        }
        return true;
    }
}

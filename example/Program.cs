// The start: it does the engine's part for the game's scripts, and no more. It builds the scenes
// (Scenes.cs), runs the frames, and takes what the player does as typed commands from standard
// input, one a line. It ends at the end of its input, or when the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Setup();
        SceneManager.LoadScene("MainMenu");
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Run(line);
        if (Application.quitRequested)
            Console.WriteLine("Application.Quit: the game quit");
    }

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        try
        {
            switch (w[0])
            {
                case "scene": SceneManager.LoadScene(w[1]); break;
                case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Engine.Frame(); break;
                case "axis": Input.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1])); break;
                case "click": Find(w[1]).SendMessage(w[2]); break;
                case "type": Find(w[1]).GetComponent<TMP_InputField>().text = string.Join(" ", w.Skip(2)); break;
                case "touch": Engine.Touch(Find(w[1]), Find(w[2])); break;
                case "part": Engine.Part(Find(w[1]), Find(w[2])); break;
                case "pointer": Pointer(Find(w[1]).GetComponent<Joystick>(), w[2], new Vector2(float.Parse(w[3], CultureInfo.InvariantCulture), float.Parse(w[4], CultureInfo.InvariantCulture))); break;
                case "show": Console.WriteLine(Show(Find(w[1]))); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + line + ": " + e.Message);
        }
    }

    static GameObject Find(string name) =>
        Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);

    static void Pointer(Joystick joystick, string what, Vector2 point)
    {
        PointerEventData eventData = new PointerEventData { position = point };
        switch (what)
        {
            case "down": joystick.OnPointerDown(eventData); break;
            case "drag": joystick.OnDrag(eventData); break;
            case "up": joystick.OnPointerUp(eventData); break;
            default: throw new ArgumentException("pointer takes down, drag or up");
        }
    }

    // One line: active or not, position and scale (a UI rect's anchored position), velocity, animator parameters, and each script's public
    // fields and properties (a text's text among them).
    static string Show(GameObject go)
    {
        StringBuilder s = new StringBuilder(go.name + (go.activeInHierarchy ? " active" : " inactive") + " position " + go.transform.position + " scale " + go.transform.localScale);
        if (go.GetComponent<RectTransform>() is RectTransform rect)
            s.Append(" anchoredPosition " + rect.anchoredPosition);
        if (go.GetComponent<Rigidbody2D>() is Rigidbody2D body2D)
            s.Append(" velocity " + body2D.velocity + " gravityScale " + Format(body2D.gravityScale));
        if (go.GetComponent<Rigidbody>() is Rigidbody body)
            s.Append(" velocity " + body.velocity);
        if (go.GetComponent<Animator>() is Animator animator)
            s.Append(" animator {" + string.Join(", ", animator.parameters.Select(p => p.Key + "=" + p.Value)) + "}");
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            MemberInfo[] members = script.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => (m is FieldInfo || m is PropertyInfo) && m.DeclaringType.IsSubclassOf(typeof(MonoBehaviour))).ToArray();
            s.Append(" " + script.GetType().Name + " {" + string.Join(", ", members.Select(m => m.Name + "=" + Format(m is FieldInfo f ? f.GetValue(script) : ((PropertyInfo)m).GetValue(script)))) + "}");
        }
        return s.ToString();
    }

    static string Format(object value) => value switch
    {
        null => "null",
        string text => "\"" + text + "\"",
        UnityEngine.Object o => o == null ? "null" : o is Component c ? c.gameObject.name : o.name,
        float f => f.ToString("0.##", CultureInfo.InvariantCulture),
        Array array => "[" + string.Join(", ", array.Cast<object>().Select(Format)) + "]",
        _ => value.ToString(),
    };
}

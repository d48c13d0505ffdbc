// Stand-in for the Unity player, the host's part of Unity: it sets the data folders, builds scene 0,
// runs frames, turns each line of standard input into what a button, an input field, a slider or
// the EventSystem would call, and draws the screen as text. Not Unity.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Player
{
    private const float Frame = 0.02f;

    /// <summary>
    /// The argument, if any, is the persistent data folder.
    /// </summary>
    public static void Main(string[] args)
    {
        string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        string persistent = args.Length > 0 ? args[0] : Path.Combine(home, ".local/share/memory-books");
        Directory.CreateDirectory(persistent);
        StandIn.SetDataFolders(AppDomain.CurrentDomain.BaseDirectory, persistent);
        StandIn.RegisterScene(0, BuildScene0);
        SceneManager.LoadScene(0);
        string line = "";
        do
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line);
                Run(line.Trim().Split(new[] { ' ' }, 3));
            }
            StandIn.RunFrame(Frame);
            Draw();
        }
        while (!StandIn.QuitRequested && (line = Console.ReadLine()) != null);
    }

    /// <summary>
    /// Scene 0: a camera, the DataManager object and the main menu.
    /// </summary>
    public static void BuildScene0()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("DataManager").AddComponent<DataManager>();
        GameObject menu = new GameObject("GameUI");
        menu.AddComponent<Canvas>();
        menu.AddComponent<GameUI>();
        new GameObject("root").transform.SetParent(menu.transform);
    }

    private static void Run(string[] words)
    {
        if (words[0] == "wait")
        {
            StandIn.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }
        bool pointer = words[0] == "enter" || words[0] == "exit" || words[0] == "click";
        GameObject go = Find(pointer || words[0] == "set" ? words[1] : words[0]);
        string argument = words.Length > 2 ? words[2] : null;
        if (go == null)
        {
            return;
        }
        if (words[0] == "set" && go.GetComponent<InputField>() != null)
        {
            go.GetComponent<InputField>().text = argument ?? "";
        }
        else if (words[0] == "set" && go.GetComponent<Slider>() != null)
        {
            go.GetComponent<Slider>().value = float.Parse(argument, CultureInfo.InvariantCulture);
        }
        else if (words[0] == "enter")
        {
            go.GetComponents<IPointerEnterHandler>().ToList().ForEach(h => h.OnPointerEnter(new PointerEventData()));
        }
        else if (words[0] == "exit")
        {
            go.GetComponents<IPointerExitHandler>().ToList().ForEach(h => h.OnPointerExit(new PointerEventData()));
        }
        else if (words[0] == "click")
        {
            go.GetComponents<IPointerClickHandler>().ToList().ForEach(h => h.OnPointerClick(new PointerEventData()));
        }
        else
        {
            Press(go, words.Length > 1 ? words[1] : "", argument);
        }
    }

    /// <summary>
    /// Calls a public method of the object's scripts, as a Button wired to it would.
    /// </summary>
    private static void Press(GameObject go, string name, string argument)
    {
        int count = argument == null ? 0 : 1;
        foreach (MonoBehaviour target in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
            if (method != null)
            {
                object[] values = count == 0 ? null : new[] { Argument(method.GetParameters()[0].ParameterType, argument) };
                try
                {
                    if (values == null || values[0] != null)
                    {
                        method.Invoke(target, values);
                    }
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine("error: " + e.InnerException.Message);
                }
                return;
            }
        }
        Console.WriteLine("no method " + name + " with " + count + " argument(s) on " + go.name);
    }

    /// <summary>
    /// An object path as that object or its component of the type; otherwise a value.
    /// </summary>
    private static object Argument(Type type, string argument)
    {
        if (!typeof(Object).IsAssignableFrom(type))
        {
            return Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
        }
        GameObject found = Find(argument);
        return found == null || type == typeof(GameObject) ? found : (object)found.GetComponent(type);
    }

    private static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            Console.WriteLine("no object at " + path);
        }
        return go;
    }

    /// <summary>
    /// Each visible screen, lowest sort order first, then the audio and the GUI labels.
    /// </summary>
    private static void Draw()
    {
        Console.WriteLine("--- " + Format(Time.time) + " s");
        foreach (BaseUI screen in Object.FindObjectsOfType<BaseUI>().OrderBy(s => s.GetComponent<Canvas>().sortingOrder))
        {
            Console.WriteLine("[" + screen.gameObject.name + "] order " + screen.GetComponent<Canvas>().sortingOrder);
            foreach (Transform t in screen.GetComponentsInChildren<Transform>())
            {
                string value = Describe(t.gameObject);
                string path = t.gameObject.name;
                for (Transform p = t; p != screen.transform; p = p.parent)
                {
                    path = p.parent.gameObject.name + "/" + path;
                }
                if (value.Length > 0)
                {
                    Console.WriteLine("  " + path + value);
                }
            }
        }
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
        {
            if (source.isPlaying)
            {
                Console.WriteLine("music: " + source.clip.name + ", volume " + Format(source.volume));
            }
            if (source.lastOneShot != null)
            {
                Console.WriteLine("sound: " + source.lastOneShot.name + ", volume " + Format(source.volume));
            }
        }
        StandIn.Labels.ForEach(label => Console.WriteLine("gui: " + label));
    }

    private static string Describe(GameObject go)
    {
        Text text = go.GetComponent<Text>();
        InputField input = go.GetComponent<InputField>();
        Slider slider = go.GetComponent<Slider>();
        Image image = go.GetComponent<Image>();
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        string value = "";
        value += text == null ? "" : " \"" + text.text + "\"" + (text.alignment == TextAnchor.UpperLeft ? "" : " " + text.alignment);
        value += input == null ? "" : " input \"" + input.text + "\"";
        value += slider == null ? "" : " slider " + Format(slider.value);
        value += image == null ? "" : " image " + (image.sprite == null ? "none" : image.sprite.name);
        value += go.transform.localScale.x == 1f ? "" : " scale " + Format(go.transform.localScale.x);
        value += group == null || group.alpha == 1f ? "" : " alpha " + Format(group.alpha);
        return value;
    }

    private static string Format(float value)
    {
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}

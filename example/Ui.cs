// Host example, written for this project: stands in for the engine's player and the scenes built in its editor.
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What the editor does when a scene is laid out: objects, their components and the listeners a
/// designer wires by hand. The scene builders use these helpers.
/// </summary>
public static class Ui
{
    public static GameObject Obj(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Obj(parent, name, active).AddComponent<T>();
    }

    /// <summary>A scene's root canvas with its event system beside it.</summary>
    public static Transform Canvas()
    {
        Add<EventSystem>(null, "EventSystem");
        return Add<Canvas>(null, "Canvas").transform;
    }

    public static TextMeshProUGUI Text(Transform parent, string name, string text = "")
    {
        TextMeshProUGUI label = Add<TextMeshProUGUI>(parent, name);
        label.text = text;
        return label;
    }

    public static Image Image(Transform parent, string name, bool active = true)
    {
        return Add<Image>(parent, name, active);
    }

    public static Button Button(Transform parent, string name, string label, bool active = true)
    {
        Button button = Obj(parent, name, active).AddComponent<Image>().gameObject.AddComponent<Button>();
        Text(button.transform, "Text", label);
        return button;
    }

    public static Slider Slider(Transform parent, string name)
    {
        return Add<Slider>(parent, name);
    }

    public static TMP_InputField Field(Transform parent, string name)
    {
        return Add<TMP_InputField>(parent, name);
    }

    /// <summary>A window with a title and a close button that hides it, as wired in the editor.</summary>
    public static GameObject Window(Transform parent, string name, string title)
    {
        GameObject window = Obj(parent, name, false);
        Text(window.transform, "Title", title);
        Button close = Button(window.transform, "Close", "Close");
        close.onClick.AddListener(() => window.SetActive(false));
        return window;
    }
}

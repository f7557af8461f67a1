using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the part of the Unity player: runs frames, clicks buttons by name and prints the screen.
/// </summary>
public static class Host
{
    // Runs frames until no coroutine is left, at most 60 s of game time.
    public static void Settle()
    {
        Engine.RunUntilIdle(60f);
    }

    // The first object of that name, in scene order.
    public static GameObject Find(string name)
    {
        foreach (GameObject root in Engine.roots)
        {
            GameObject found = Find(root, name);
            if (found != null) return found;
        }
        return null;
    }

    private static GameObject Find(GameObject go, string name)
    {
        if (go.name == name) return go;
        foreach (GameObject child in go.children)
        {
            GameObject found = Find(child, name);
            if (found != null) return found;
        }
        return null;
    }

    // As in Unity, only a button that is active in the hierarchy and interactable takes a click.
    public static bool Click(string name)
    {
        Button button = Find(name)?.GetComponent<Button>();
        if (button == null || !button.gameObject.activeInHierarchy || !button.interactable) return false;
        button.onClick.Invoke();
        return true;
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject root in Engine.roots) Print(root, "", screen);
        return screen.ToString();
    }

    private static void Print(GameObject go, string indent, StringBuilder screen)
    {
        if (!go.activeInHierarchy) return;
        screen.Append(indent).Append(go.name);
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled) screen.Append(" \"").Append(text.text?.Replace("\n", "\n" + indent + "  ")).Append('"');
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled)
        {
            screen.Append(" [").Append(image.sprite?.name);
            if (image.fillAmount < 1f) screen.Append(' ').Append((image.fillAmount * 100f).ToString("0")).Append('%');
            screen.Append(']');
        }
        Button button = go.GetComponent<Button>();
        if (button != null) screen.Append(button.interactable ? " (button)" : " (button, not interactable)");
        screen.AppendLine();
        foreach (GameObject child in go.children) Print(child, indent + "  ", screen);
    }
}

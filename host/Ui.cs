// Small builders shared by the scene and prefab makers: each makes one named object under a parent.
using UnityEngine;
using UnityEngine.UI;

public static class Ui
{
    public static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    public static Text Txt(string name, GameObject parent, string text)
    {
        Text t = Go(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>An Image with the placeholder sprite at "Images/" + sprite (none when sprite is null).</summary>
    public static Image Img(string name, GameObject parent, string sprite, bool active = true)
    {
        Image image = Go(name, parent, active).AddComponent<Image>();
        if (sprite != null)
        {
            image.sprite = Resources.Load<Sprite>("Images/" + sprite);
        }
        return image;
    }

    /// <summary>A Button; with a label, a "Text" child shows it.</summary>
    public static Button Btn(string name, GameObject parent, string label = null, bool active = true)
    {
        Button b = Go(name, parent, active).AddComponent<Button>();
        if (label != null)
        {
            Txt("Text", b.gameObject, label);
        }
        return b;
    }

    public static Toggle Tgl(string name, GameObject parent, bool on, string label = null)
    {
        Toggle t = Go(name, parent).AddComponent<Toggle>();
        t.isOn = on;
        if (label != null)
        {
            Txt("Label", t.gameObject, label);
        }
        return t;
    }

    public static AudioSource Audio(string name, GameObject parent, string clip, bool playOnAwake)
    {
        AudioSource source = Go(name, parent).AddComponent<AudioSource>();
        source.clip = clip == null ? null : Resources.Load<AudioClip>("Audio/" + clip);
        source.playOnAwake = playOnAwake;
        return source;
    }

    public static Sprite Sprite(string name)
    {
        return Resources.Load<Sprite>("Images/" + name);
    }

    /// <summary>Takes a finished object tree out of the scene: a prefab that code instantiates.</summary>
    public static GameObject Prefab(GameObject go)
    {
        EngineHost.MarkPrefab(go);
        return go;
    }
}

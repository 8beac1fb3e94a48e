// Stand-in for NGUI: widgets that only hold their values, an input field the host types into,
// click and submit listeners the host reaches with SendMessage, and localization from a comma-separated file.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;

    public int width { get; set; } = 100;

    public int height { get; set; } = 100;
}

public class UILabel : UIWidget
{
    public string text { get; set; }

    public Color gradientTop { get; set; }

    public Color gradientBottom { get; set; }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UITexture : UIWidget
{
}

public class UIInput : MonoBehaviour
{
    public OnValidate onValidate;

    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public string value { get; set; } = "";

    // Host-facing: types the text in, one character at a time; onValidate returning '\0' drops one.
    public void Insert(string text)
    {
        if (!this.enabled)
        {
            return;
        }

        foreach (char typed in text)
        {
            // Characters are only appended here, so the index passed is always the current length;
            // NGUI inserts at the caret and passes that position instead.
            char added = this.onValidate == null ? typed : this.onValidate(this.value, this.value.Length, typed);
            if (added != '\0')
            {
                this.value += added;
            }
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    public float value { get; set; }

    public UIWidget foregroundWidget { get; set; }
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView { get; set; }
}

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    // Nothing scrolls by itself here, so there is no momentum to reset.
    public void ResetMomentum()
    {
    }

    public void CenterOn(Transform target)
    {
        // The parent jumps at once so that the target sits at its origin; NGUI springs the scroll
        // view there over several frames.
        target.parent.localPosition = -target.localPosition;
        this.centeredObject = target.gameObject;
    }
}

public class UIEventListener : MonoBehaviour
{
    public VoidDelegate onClick;
    public VoidDelegate onSubmit;

    public delegate void VoidDelegate(GameObject go);

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    private void OnClick()
    {
        if (this.onClick != null)
        {
            this.onClick(this.gameObject);
        }
    }

    private void OnSubmit()
    {
        if (this.onSubmit != null)
        {
            this.onSubmit(this.gameObject);
        }
    }
}

public static class Localization
{
    private static List<string> languages;
    private static Dictionary<string, List<string>> rows;

    public static string language { get; set; } = "English";

    // Reads Resources/Localization.txt once: a header "KEY,English,..." and then "key,value,..." lines,
    // the values without commas.
    public static string Get(string key)
    {
        if (rows == null)
        {
            Load();
        }

        if (!rows.TryGetValue(key, out List<string> row))
        {
            return key;
        }

        int column = languages.IndexOf(language);
        if (column > 0 && column < row.Count && row[column] != "")
        {
            return row[column];
        }

        return row.Count > 1 ? row[1] : key;
    }

    private static void Load()
    {
        languages = new List<string>();
        rows = new Dictionary<string, List<string>>();
        // The file is read from disk beside the build, not through Unity's Resources loading. A
        // missing file leaves the table empty, so Get returns each key unchanged.
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
        if (!File.Exists(path))
        {
            return;
        }

        foreach (string line in File.ReadAllLines(path))
        {
            if (line == "")
            {
                continue;
            }

            List<string> cells = new List<string>(line.Split(','));
            if (languages.Count == 0)
            {
                languages = cells;
            }
            else
            {
                rows[cells[0]] = cells;
            }
        }
    }
}

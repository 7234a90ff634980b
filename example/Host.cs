// Host example, written for this project: stands in for the engine's player and the scenes built in its editor.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// A user's hands and eyes: the actions read from standard input, one a line, and what the
/// screen shows.
/// </summary>
public static class Host
{
    public const string Help =
        "Actions, one a line:\n" +
        "  show                      what the screen shows: active windows, texts, buttons, cards, images; sounds and videos playing\n" +
        "  click <button>            click a button by its name or label\n" +
        "  type <field> <text>       type into an input field (the rest of the line)\n" +
        "  slide <slider> <value>    move a slider\n" +
        "  key <key>                 press a key (BackQuote, Return)\n" +
        "  drag <card> <zone>        drag a card of the hand onto a zone\n" +
        "  card <card>               click a card: pointer over it, mouse down, its click\n" +
        "  point <object> [x y]      press the mouse on an object (at a screen point) and release\n" +
        "  wait <seconds>            let game time pass\n" +
        "  quit                      end the run\n" +
        "A name may end in #n for the n-th of several with that name; cards go by the names show\n" +
        "gives them (face down#n for a card seen from the back).";

    /// <summary>Game time that passes after each action, so its effects show.</summary>
    const float Settle = 0.2f;

    /// <summary>Runs one action line and returns what it printed (also written to the console).</summary>
    public static string Do(string line)
    {
        string output;
        try
        {
            output = Act(line.Trim());
        }
        catch (Exception e)
        {
            output = "Error: " + (e.InnerException ?? e).Message;
        }
        if (output.Length > 0)
        {
            Console.WriteLine(output);
        }
        return output;
    }

    static string Act(string line)
    {
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return "";
        }
        string verb = line.Split(' ')[0].ToLowerInvariant();
        string rest = line.Substring(verb.Length).Trim();
        switch (verb)
        {
            case "help":
                return Help;
            case "show":
                return Show();
            case "wait":
                Engine.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
                return "";
            case "click":
                Click(rest);
                break;
            case "type":
                Type(rest);
                break;
            case "slide":
                int space = rest.LastIndexOf(' ');
                Find<Slider>(rest.Substring(0, space)).value = float.Parse(rest.Substring(space + 1), CultureInfo.InvariantCulture);
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                break;
            case "drag":
                Drag(rest);
                break;
            case "card":
                ClickCard(FindCard(rest));
                break;
            case "point":
                Point(rest);
                break;
            case "quit":
                return "";
            default:
                return "Unknown action '" + verb + "'. " + Help;
        }
        Engine.RunSeconds(Settle);
        return "";
    }

    /// <summary>Clicks an active, interactable button found by its object name or its label.</summary>
    public static void Click(string name)
    {
        Button button = Find<Button>(name, b => Label(b));
        if (!button.interactable)
        {
            throw new InvalidOperationException("'" + name + "' cannot be clicked now.");
        }
        button.onClick.Invoke();
    }

    static void Type(string rest)
    {
        foreach (TMP_InputField field in Active<TMP_InputField>())
        {
            if (rest.StartsWith(field.name + " ", StringComparison.OrdinalIgnoreCase) || rest.Equals(field.name, StringComparison.OrdinalIgnoreCase))
            {
                field.text = rest.Substring(field.name.Length).TrimStart();
                return;
            }
        }
        throw new InvalidOperationException("No field to type into: " + rest);
    }

    /// <summary>
    /// Drags a card the way a hand does: begin the drag on the card, move over the zone, drag,
    /// and let go; the pointer then leaves nothing behind. A card whose dragging is switched off
    /// does not move.
    /// </summary>
    static void Drag(string rest)
    {
        int space = rest.LastIndexOf(' ');
        string name = rest.Substring(0, space);
        // Without a number, the card of that name in a hand is the one a hand drags.
        GameObject card = name.Contains("#") ? FindCard(name) : FindObject(name, go => IsCardOnScreen(go) && go.GetComponent<Card>().currentZone == ZoneType.Hand);
        if (!card.GetComponents<IBeginDragHandler>().Any(handler => ((Behaviour)handler).enabled))
        {
            throw new InvalidOperationException("'" + name + "' cannot be dragged now.");
        }
        GameObject zone = FindObject(rest.Substring(space + 1), go => go.GetComponent<IPointerEnterHandler>() != null);
        PointerEventData pointer = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, pointerDrag = card };
        foreach (IBeginDragHandler handler in card.GetComponents<IBeginDragHandler>()) handler.OnBeginDrag(pointer);
        foreach (IPointerEnterHandler handler in zone.GetComponents<IPointerEnterHandler>()) handler.OnPointerEnter(pointer);
        foreach (IDragHandler handler in card.GetComponents<IDragHandler>()) handler.OnDrag(pointer);
        foreach (IEndDragHandler handler in card.GetComponents<IEndDragHandler>()) handler.OnEndDrag(pointer);
    }

    /// <summary>
    /// A card on the screen by the name show gives it: its own name (with #n among cards of that
    /// name), or "face down#n". The cards of a discard pile lie under it.
    /// </summary>
    static GameObject FindCard(string name)
    {
        Match faceDown = Regex.Match(name, "^" + FaceDown + "#(\\d+)$", RegexOptions.IgnoreCase);
        return faceDown.Success ? FaceDownCards()[int.Parse(faceDown.Groups[1].Value) - 1] : FindObject(name, IsCardOnScreen);
    }

    static bool IsCardOnScreen(GameObject go)
    {
        return go.GetComponent<Card>() != null && go.GetComponent<Card>().currentZone != ZoneType.Discard;
    }

    /// <summary>Pointer over the card, the mouse down, and the card's own click.</summary>
    public static void ClickCard(GameObject card)
    {
        Engine.PointerOver = card;
        Engine.PressMouseButton(0);
        Button button = card.GetComponent<Button>();
        if (button != null && button.interactable)
        {
            button.onClick.Invoke();
        }
        Engine.Frame();
        Engine.PointerOver = null;
    }

    /// <summary>Mouse down on an object at a screen point, a few frames held, and up again.</summary>
    static void Point(string rest)
    {
        string[] parts = rest.Split(' ');
        string name = rest;
        if (parts.Length >= 3 && float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            name = string.Join(" ", parts.Take(parts.Length - 2));
            Engine.MousePosition = new Vector3(float.Parse(parts[parts.Length - 2], CultureInfo.InvariantCulture), y, 0);
        }
        GameObject target = FindObject(name, go => true);
        PointerEventData pointer = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = Engine.MousePosition };
        Engine.PointerOver = target;
        Engine.PressMouseButton(0);
        foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(pointer);
        Engine.RunSeconds(0.1f);
        foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(pointer);
        Engine.PointerOver = null;
    }

    /// <summary>
    /// What an engine would draw: the scene's active objects that show something, as a tree.
    /// Cards show as one line each, with their score.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("== " + SceneManager.GetActiveScene().name);
        foreach (GameObject root in Engine.Objects.Where(go => go.transform.parent == null && go.activeSelf))
        {
            ShowObject(root, 0, text);
        }
        // What a user hears, and the videos playing.
        foreach (GameObject go in Engine.Objects.Where(go => go.activeInHierarchy))
        {
            foreach (AudioSource sound in go.GetComponents<AudioSource>().Where(s => s.isPlaying))
            {
                text.AppendLine("[sound] " + sound.clip.name + " at volume " + sound.volume.ToString("0.##", CultureInfo.InvariantCulture));
            }
            foreach (VideoPlayer video in go.GetComponents<VideoPlayer>().Where(v => v.enabled && v.isPlaying))
            {
                text.AppendLine("[video] " + (video.clip != null ? video.clip.name : video.url));
            }
        }
        return text.ToString().TrimEnd();
    }

    static bool ShowObject(GameObject go, int depth, StringBuilder text)
    {
        string indent = new string(' ', depth * 2);
        Player player = go.GetComponent<Player>();
        if (player != null)
        {
            text.AppendLine(indent + ShowPlayer(player, indent + "  "));
            return true;
        }
        CardViewerUI viewer = go.GetComponent<CardViewerUI>();
        if (viewer != null && !viewer.viewerAnimator.GetBool("Visible"))
        {
            return false;
        }
        string line = Describe(go);
        if (line != null)
        {
            text.AppendLine(indent + line);
            if (go.GetComponent<Button>() != null || go.GetComponent<Card>() != null)
            {
                return true;
            }
        }
        StringBuilder children = new StringBuilder();
        bool shown = false;
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf)
            {
                shown |= ShowObject(child.gameObject, depth + 1, children);
            }
        }
        if (line == null && shown)
        {
            text.AppendLine(indent + go.name);
        }
        text.Append(children);
        return line != null || shown;
    }

    static string Describe(GameObject go)
    {
        Card card = go.GetComponent<Card>();
        if (card != null)
        {
            return "[card] " + ShowCard(card);
        }
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            // A button resting in its pressed colour is drawn as the selected one.
            bool selected = button.colors.normalColor.Equals(button.colors.pressedColor);
            return "[button] " + Label(button) + Picture(go) + (button.interactable ? "" : " (not interactable)") + (selected ? " (selected)" : "");
        }
        IndicatorLight light = go.GetComponent<IndicatorLight>();
        if (light != null)
        {
            return "[light] " + go.name + (light.lightSprite.color.Equals(light.enabledColor) ? " on" : " off");
        }
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            Vector2 at = ((RectTransform)go.transform).anchoredPosition;
            return "[image] " + go.name + ": " + image.sprite.name + (image.color.Equals(Color.white) ? "" : " #" + ColorUtility.ToHtmlStringRGBA(image.color)) + (at.Equals(Vector2.zero) ? "" : " at " + at);
        }
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            return "[slider] " + go.name + " = " + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
        }
        TMP_InputField field = go.GetComponent<TMP_InputField>();
        if (field != null)
        {
            return "[field] " + go.name + " = \"" + field.text + "\"";
        }
        TMP_Text tmp = go.GetComponent<TMP_Text>();
        Text legacy = go.GetComponent<Text>();
        string words = tmp != null ? tmp.text : legacy != null ? legacy.text : null;
        if (!string.IsNullOrEmpty(words))
        {
            return go.name + ": " + Plain(words).Replace("\n", "\n" + new string(' ', go.name.Length + 2));
        }
        return null;
    }

    /// <summary>The picture a button's image shows, named after its asset (the art is missing).</summary>
    static string Picture(GameObject go)
    {
        Image image = go.GetComponent<Image>();
        return image != null && image.sprite != null ? " showing " + image.sprite.name : "";
    }

    /// <summary>
    /// A player's zones as they lie on the table: the hand (face down where the engine draws the
    /// card back), the cards in play, and the deck and discard pile by count.
    /// </summary>
    static string ShowPlayer(Player player, string indent)
    {
        bool playing = GameControl.Instance != null && GameControl.Instance.currentPlayer == player;
        StringBuilder text = new StringBuilder("[player] " + (player.playerName ?? player.name) + (playing ? " (playing)" : ""));
        foreach (var zone in new[] { ("hand", player.hand, player.handZone), ("assets", player.assets, player.assetZone), ("defenses", player.defenses, player.defenseZone), ("attacks", player.attacks, player.attackZone) })
        {
            // The cards the player holds, and any others lying in the zone.
            List<GameObject> lying = zone.Item2.Concat(zone.Item3.Cast<Transform>().Select(t => t.gameObject).Where(go => go.GetComponent<Card>() != null)).Distinct().ToList();
            IEnumerable<string> cards = lying.Select(go => ShowCard(go.GetComponent<Card>()));
            text.Append("\n" + indent + zone.Item1 + ": " + (lying.Count == 0 ? "-" : string.Join(", ", cards)));
        }
        text.Append("\n" + indent + "deck: " + player.deck.Count + ", discard: " + player.discard.Count);
        return text.ToString();
    }

    /// <summary>
    /// A card's name (as the card and drag actions find it), score and state; a face-down card
    /// shows only its back.
    /// </summary>
    static string ShowCard(Card card)
    {
        string glow = card.highlight.gameObject.activeSelf ? " glowing" : "";
        if (card.cardHidingImage.enabled)
        {
            return CardLabel(card) + glow;
        }
        Card host = card.transform.parent != null ? card.transform.parent.GetComponent<Card>() : null;
        return ScreenName(card) + " (" + card.GetScoreValue() + ")" + (card.disabled ? " disabled" : "") + glow + (host != null ? " on " + ScreenName(host) : "");
    }

    /// <summary>The card's name, with #n when more cards of that name are on the screen.</summary>
    static string ScreenName(Card card)
    {
        List<GameObject> same = Engine.Objects.Where(go => go.activeInHierarchy && go.name == card.name && IsCardOnScreen(go)).ToList();
        int index = same.IndexOf(card.gameObject);
        return same.Count > 1 && index >= 0 ? card.name + "#" + (index + 1) : card.name;
    }

    const string FaceDown = "face down";

    /// <summary>A face-down card is shown as "face down#n", n counting as FaceDownCards does.</summary>
    static string CardLabel(Card card)
    {
        return FaceDown + "#" + (FaceDownCards().IndexOf(card.gameObject) + 1);
    }

    /// <summary>The face-down cards on the screen: the players' hands in order, then any others.</summary>
    static List<GameObject> FaceDownCards()
    {
        IEnumerable<GameObject> hands = Engine.Objects.Select(go => go.GetComponent<Player>()).Where(p => p != null).SelectMany(p => p.hand);
        return hands.Concat(Engine.Objects).Distinct().Where(go => go.activeInHierarchy && go.GetComponent<Card>() != null && go.GetComponent<Card>().cardHidingImage.enabled).ToList();
    }

    static string Label(Button button)
    {
        TextMeshProUGUI label = button.GetComponentInChildren<TextMeshProUGUI>();
        return label != null && !string.IsNullOrEmpty(label.text) ? Plain(label.text) : button.name;
    }

    /// <summary>Rich-text tags such as colours are drawn, not printed.</summary>
    static string Plain(string text)
    {
        return Regex.Replace(text, "<[^>]+>", "");
    }

    static IEnumerable<T> Active<T>() where T : Component
    {
        return Engine.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).Where(c => c != null);
    }

    /// <summary>The active component of that type whose object name (or other label) is the given name.</summary>
    public static T Find<T>(string name, Func<T, string> label = null) where T : Component
    {
        return FindObject(name, go => go.GetComponent<T>() != null, label == null ? null : go => label(go.GetComponent<T>())).GetComponent<T>();
    }

    public static GameObject FindObject(string name, Func<GameObject, bool> kind, Func<GameObject, string> label = null)
    {
        int index = 1;
        Match numbered = Regex.Match(name, "^(.*)#(\\d+)$");
        if (numbered.Success)
        {
            name = numbered.Groups[1].Value.Trim();
            index = int.Parse(numbered.Groups[2].Value);
        }
        List<GameObject> found = Engine.Objects.Where(go => go.activeInHierarchy && kind(go) &&
            (go.name.Equals(name, StringComparison.OrdinalIgnoreCase) || (label != null && label(go).Equals(name, StringComparison.OrdinalIgnoreCase)))).ToList();
        if (found.Count < index)
        {
            throw new InvalidOperationException("Nothing named '" + name + "' is on the screen.");
        }
        return found[index - 1];
    }
}

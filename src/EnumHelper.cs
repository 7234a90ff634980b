using System.Collections.Generic;
using System.Text;

/// <summary>
/// Turns enum members into the names used outside the code: scene names and card image files.
/// </summary>
public static class EnumHelper
{
    /// <summary>
    /// Cards whose printed title is not simply their member name in words.
    /// </summary>
    private static readonly Dictionary<CardName, string> cardFilenameExceptions = new Dictionary<CardName, string>
    {
        { CardName.AdvancedPersistentDoS, "Advanced Persistent DoS" },
        { CardName.AntiMalwareNotUpdated, "Anti-Malware Not Updated" },
        { CardName.AntiMalware__Virus, "Anti-Malware Virus" },
        { CardName.BudgetIncreased, "Budget Increase" },
        { CardName.DenialOfService, "Denial of Service" },
        { CardName.FirewallNotUpdated, "Firewall Rules Not Updated" },
        { CardName.PingofDeath, "Ping of Death" }
    };

    /// <summary>
    /// The member name, with "Game" before the splash scenes' names.
    /// </summary>
    public static string GetSceneNameFromEnum(SceneType scene)
    {
        switch (scene)
        {
            case SceneType.SplashIntro:
            case SceneType.SplashOutro:
                return "Game" + scene;
            default:
                return scene.ToString();
        }
    }

    /// <summary>
    /// The card's image file name, which is also its printed title. Apart from the exceptions
    /// above, the member name is split into words: "__" becomes a space, "_" a hyphen, and a
    /// capital starts a new word unless it continues an acronym ("ISPConnection" gives
    /// "ISP Connection", "All_In_OneComputer" gives "All-In-One Computer").
    /// </summary>
    public static string GetCardFilename(CardName name)
    {
        string filename;
        if (cardFilenameExceptions.TryGetValue(name, out filename))
        {
            return filename;
        }

        string member = name.ToString();
        StringBuilder words = new StringBuilder();
        for (int i = 0; i < member.Length; i++)
        {
            char c = member[i];
            if (c == '_')
            {
                if (i + 1 < member.Length && member[i + 1] == '_')
                {
                    words.Append(' ');
                    i++;
                }
                else
                {
                    words.Append('-');
                }
                continue;
            }

            if (char.IsUpper(c) && i > 0 && char.IsLetterOrDigit(member[i - 1]))
            {
                bool afterLower = !char.IsUpper(member[i - 1]);
                bool endsAcronym = i + 1 < member.Length && char.IsLower(member[i + 1]);
                if (afterLower || endsAcronym)
                {
                    words.Append(' ');
                }
            }
            words.Append(c);
        }
        return words.ToString();
    }
}

using System.Collections.Generic;

/// <summary>
/// The AI opponents' profiles.
/// </summary>
public static class XMLAI
{
    /// <summary>
    /// The AI profile names.
    /// </summary>
    public static List<string> GetAINames()
    {
        return new List<string>();
    }
}

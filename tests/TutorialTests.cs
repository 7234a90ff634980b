using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void CardEvaluatorWritesOneLinePerPlayableCardToItsFile()
    {
        const string file = @"C:\Users\devuser\Desktop\utilities_base.txt";
        File.Delete(file);
        Game.Start();
        SceneManager.LoadScene("CardEvaluator");
        Engine.RunSeconds(0.1f);
        string[] lines = File.ReadAllLines(file);
        File.Delete(file);
        Assert.Equal(CardFactory.cardsAvailableForPlay.Count, lines.Length);
        // A lifetime of 0 counts as 10 rounds; the utility takes the score's magnitude.
        Assert.Contains("AdwareVirus = Attack = Malware = 0 = -1 = 10", lines);
        Assert.Contains("AdvancedPersistentThreat = Attack = Hack = 1 = -4 = 4", lines);
        Assert.Empty(Engine.Errors);
    }
}

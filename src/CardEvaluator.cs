using System.Collections.Generic;
using UnityEngine;
using CTD;
using System.IO;

public class CardEvaluator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        EvaluateCards();
    }

    private void EvaluateCards(){
        string outputString = "";

        List<CardName> cards = new List<CardName>(CardFactory.cardsAvailableForPlay);

        foreach(CardName cardString in cards){
            CardData cardToTest = CardFactory.GetCardData(cardString);
            //Calculate Baseline Utility based on type
            int utility = CalculateUtilityValueOfCard(cardToTest);

            // One line per card, fields separated by " = ": name, type, subtype, lifetime, score,
            // utility.
            outputString += cardString.ToString() + " = " + cardToTest.cardType.ToString() + " = " + cardToTest.subtype.ToString() + " = " + cardToTest.baseLifeTime.ToString() + " = " + cardToTest.baseScoreValue.ToString() + " = " + utility.ToString() + "\n";
        }

        File.WriteAllText(@"C:\Users\devuser\Desktop\utilities_base.txt", outputString);
    }

    /// <summary>
    /// Utility is the absolute score times lifetime, so negative-score cards rank by magnitude.
    /// </summary>
    private int CalculateUtilityValueOfCard(CardData card){
        int utilityValue = 0;

        int lifeTime = 0;
        int lifeTimeModifier = 10; // This is the amount of score we "assume" a transition card has, because we don't wish to calculate how a transition card actually affects the game
        switch(card.baseLifeTime){
            // A lifetime of 0 counts as 10: score -3 gives 3 * 10 = 30, while score 4 with
            // lifetime 2 gives 8.
            case 0: lifeTime = lifeTimeModifier; break;
            default: lifeTime = card.baseLifeTime; break;
        }

        utilityValue += Mathf.Abs(card.baseScoreValue) * lifeTime;

        return utilityValue;
    }
}

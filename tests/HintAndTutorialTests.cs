/*
 * Tests the letter, word and clue hints, which charge coins, open the shop when the balance is
 * short and keep what they revealed for the puzzle, and the two tutorials saved in Ts.
 */
using UnityEngine;
using Xunit;

/// <summary>The three hints, and the two tutorials.</summary>
public class HintAndTutorialTests : GameTest
{
    /// <summary>
    /// Ts defaults to 2, the state after both tutorials; 0 and 1 start the first and second
    /// tutorial.
    /// </summary>
    void Level(int level, int nextLevel, int tutorialStatus = 2)
    {
        PlayerPrefs.SetInt("NL", nextLevel);
        PlayerPrefs.SetInt("Ts", tutorialStatus);
        Boot();
        Do("click NextNote", "click Play", "wait 1", "click Level" + level, "wait 2");
    }

    static string Slot(int row, int slot) => Find("Rows/Row" + row + "/Slot" + slot)?.GetComponentInChildren<HintLetter>()?.letterName;

    [Fact]
    public void HintsCostTheirCoinsOpenTheShopWhenShortAndComeBackInTheSamePuzzle()
    {
        Level(2, 2);
        // Prices traced from 530: the letter hint costs 120 and leaves 410, the word hint costs
        // 400 and leaves 10, and the 300 clue cannot be paid, so the shop opens and coins stay.
        Do("click HintLetter");
        Assert.Equal(410, Coins);
        Assert.Equal("س", Slot(1, 1));
        Do("click HintWord");
        Assert.Equal(10, Coins);
        Assert.Equal("ر", Slot(1, 2));
        Do("click HintClue");
        Assert.NotNull(Find("ShopWindow"));
        Assert.Equal(10, Coins);
        Do("click CloseShop");

        GameAttribute.refrence.IncreaseCoins("1000");
        Do("click HintClue");
        Assert.Equal(710, Coins);
        Assert.Equal("\n" + Fa.faConvert("بالای تن") + "\n" + Fa.faConvert("جای مهر"), Text("Notes/Notes"));
        // A second clue in the same puzzle is free. After leaving and re-entering, the letter hint
        // has taken 120 and the clue is charged again: 710 - 120 - 300 = 290.
        Do("click HintClue");
        Assert.Equal(710, Coins);
        Do("click HintLetter");
        Do("click Back", "click Level2", "wait 2");
        Assert.Equal("س", Slot(1, 1));
        Assert.Equal("ر", Slot(1, 2));
        Do("click HintClue");
        Assert.Equal(290, Coins);
        Assert.Equal("\n" + Fa.faConvert("بالای تن") + "\n" + Fa.faConvert("جای مهر"), Text("Notes/Notes"));
    }

    [Fact]
    public void LetterHintsTakeTheAnswersInTurnAndSkipTheFoundOnes()
    {
        PlayerPrefs.SetString("PN", "Puzzle5(Clone)");
        // Saved letter state for Puzzle5 with one revealed letter in row 1; the final assert shows
        // the two later hints appended to row 2.
        PlayerPrefs.SetString("Letter", "0____ش----1____----");
        PlayerPrefs.SetInt("HC", 1);
        Level(5, 5);
        Assert.Equal("ش", Slot(1, 1));
        Do("click HintLetter");
        Assert.Equal("ش", Slot(2, 1));
        Do("drag T1 T2 T3", "click HintLetter");
        Assert.Equal("م", Slot(2, 2));
        Assert.Null(Slot(1, 2));
        Assert.Equal("0____ش----1____شم----", PlayerPrefs.GetString("Letter"));
    }

    [Fact]
    public void TheFirstTutorialGuidesTheFirstLevelAndEndsWhenItIsClosed()
    {
        Level(1, 1, 0);
        Assert.NotNull(Find("TutorialDialog/Text"));
        Do("click TutorialDialog/Next", "click TutorialDialog/Next");
        Assert.Null(Find("TutorialDialog"));
        Assert.NotNull(Find("Finger(Clone)"));
        Do("drag T1 T2", "wait 5");
        Assert.NotNull(Find("Finished"));
        // Ts stays 0 while the finish screen shows and becomes 1 only when it is clicked.
        Assert.Equal(0, PlayerPrefs.GetInt("Ts"));
        Do("click Finished", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Ts"));
        Assert.Equal(1, GameAttribute.refrence.tutorialStatus);
        Assert.Null(Find("Finished"));
    }

    [Fact]
    public void TheSecondTutorialGivesCoinsToTryEachHintAndIsSaved()
    {
        Level(5, 5, 1);
        Do("click HintsDialog/Next", "click HintsDialog/Next", "click TryLetter", "wait 2", "click HintsDialog/Next", "click HintsDialog/Next",
            "click TryClue", "click CloseClue", "wait 1", "click HintsDialog/Next", "click HintsDialog/Next", "click TryWord");
        // Each Try grants a hint's price and spends it at once, so the sum is zero and coins stay
        // 530.
        Assert.Equal(530 + 120 - 120 + 300 - 300 + 400 - 400, Coins);
        Assert.Equal("ش", Slot(1, 1));
        Assert.Equal(2, PlayerPrefs.GetInt("Ts"));
    }
}

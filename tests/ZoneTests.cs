/*
 * Sets the saved progress in PlayerPrefs, boots the game and plays zone levels through clicks and
 * drags. It then checks WordController.refrence, the saved NL value, the coins and which level
 * buttons are enabled. Zone writes the prefs before Boot, so each test starts from a known state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The level map of a zone and playing a level through WordController.</summary>
public class ZoneTests : GameTest
{
    /// <summary>
    /// NL is the next level to play, and the map opens levels 1 through NL. For example, Zone(3)
    /// opens levels 1 to 3 and leaves 4 and 5 shut.
    /// </summary>
    void Zone(int nextLevel = 1)
    {
        PlayerPrefs.SetInt("NL", nextLevel);
        PlayerPrefs.SetInt("Ts", 2);
        Boot();
        Do("click NextNote", "click Play", "wait 1");
    }

    /// <summary>
    /// A level counts as open when its Button component is enabled.
    /// </summary>
    static bool Open(int level) => Find("Level" + level).GetComponent<Button>().enabled;
    /// <summary>
    /// Counts the ButtonAnimation children under a row, which gives the letters placed in it.
    /// </summary>
    static int Placed(string row) => Find(row).GetComponentsInChildren<ButtonAnimation>().Length;

    [Fact]
    public void ALevelIsSolvedWhenItsWordsAreFoundAndTheMapOpensTheNext()
    {
        Zone();
        Assert.True(Open(1));
        Assert.False(Open(2));
        Do("click Level1", "wait 1", "drag T1 T2");
        Assert.Equal(2, Placed("Row1"));
        Assert.True(WordController.refrence.solved);
        // Solving level 1 moves NL from 1 to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("NL"));
        Do("wait 6");
        // The wait lets the reward land: 530 + 25 = 555 coins.
        Assert.Equal(555, Coins);
        Assert.Equal("555", Text("Coins"));
        Do("click Back", "wait 1");
        Assert.True(Open(2));
        Assert.Null(Find("PuzzleClip/Puzzle1(Clone)"));
    }

    [Fact]
    public void TheMapOpensTheLevelsUpToTheNextOneWithTheSignOverIt()
    {
        Zone(3);
        Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(Open));
        // The sign sits 10 units above the Pos child of level 3, the next level, and shares that
        // level's x.
        Assert.Equal(Find("Level3/Pos").transform.position.y + 10, Find("LastLevelSign").transform.position.y);
        Assert.Equal(Find("Level3").transform.position.x, Find("LastLevelSign").transform.position.x);
        Assert.False(Find("NextZone").GetComponent<Button>().enabled);
        Do("wait 6");
        // After the wait, the scroll view settles near 0.1, checked to two decimal places.
        Assert.Equal(0.1f, Find("Scroll_View").GetComponent<ScrollRect>().horizontalNormalizedPosition, 2);
    }

    [Fact]
    public void AFinishedZoneOpensTheNextAndTheMenuReturnsToTheLastZone()
    {
        Zone(6);
        Assert.True(Enumerable.Range(1, 5).All(Open));
        Assert.Null(Find("LastLevelSign"));
        Do("click NextZone", "wait 1");
        // With all five levels done, NextZone loads build index 2, whose first level is 6.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Open(6));
        // Play from the menu goes back to the zone reached last, not to zone one.
        Do("click Menu", "wait 1", "click NextNote", "click Play", "wait 1");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Do("click PreviousZone", "wait 1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void WrongAndRepeatedWordsChangeNothingAndABlockedCellEndsTheDrag()
    {
        Zone(2);
        Do("click Level2", "wait 1", "drag T2 T1");
        // Dragging T2 to T1 spells the word backwards, so nothing is solved.
        Assert.Empty(WordController.refrence.solvedWord);
        Do("drag T1 T2", "drag T1 T2");
        Assert.Equal(new[] { "سر" }, WordController.refrence.solvedWord);
        Assert.Equal(2, Placed("Row1"));
        // X is a blocked cell, so the drag ends there: Row2 stays empty and tempWord is cleared.
        Do("drag T3 X T4");
        Assert.Equal(0, Placed("Row2"));
        Assert.Equal("", WordController.refrence.tempWord);
        Do("click Restart", "wait 1");
        Assert.Empty(WordController.refrence.solvedWord);
        Assert.Equal(0, Placed("Row1"));
        Do("drag T1 T2", "drag T3 T4");
        Assert.True(WordController.refrence.solved);
    }

    [Fact]
    public void ALevelPlayedAgainGivesNoRewardAndKeepsTheNextLevel()
    {
        Zone(4);
        // Replaying level 1 while NL is 4 keeps NL at 4 and the coins at 530.
        Do("click Level1", "wait 1", "drag T1 T2", "wait 6");
        Assert.True(WordController.refrence.solved);
        Assert.Equal(4, PlayerPrefs.GetInt("NL"));
        Assert.Equal(530, Coins);
    }

    [Fact]
    public void TheRewardChestComesAtItsLevelWithItsCoins()
    {
        Zone(2);
        Do("click Level2", "wait 1", "drag T1 T2", "drag T3 T4", "wait 6", "click Back", "wait 14");
        // Solving level 2 brings the chest: 530 + 25 + 150 = 705 coins.
        Assert.Equal("+ 150", Text("Panel/Chest(Clone)/Reward/Amount"));
        Assert.Equal(530 + 25 + 150, Coins);
        Assert.Equal("705", Text("Chest(Clone)/TotalCoins/Total"));
        Assert.Equal("26%", Text("Chest(Clone)/Reward/BrainSize/Brain"));
        Assert.NotNull(Find("Chest(Clone)/Box/ChestBlackBox(Clone)"));
        Do("click CloseChest", "wait 1");
        // Closing the chest removes both the chest and its black box.
        Assert.Null(Find("Chest(Clone)"));
        Assert.Null(Find("ChestBlackBox"));
    }
}

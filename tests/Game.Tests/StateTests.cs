using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using MT = GameState.MatchType;

/// <summary>
/// The rules the screens and the grade rest on: GameState's initial looks, designs, targets and
/// subject names.
/// </summary>
public class StateTests : GameTest
{
    static readonly MT[] types = (MT[])Enum.GetValues(typeof(MT));

    // What the tools can set for each type (HairViewController, MakeupUIController,
    // MakeupViewController, DressupViewController); -1 is "none".
    static bool Reachable(MT mt, int index)
    {
        switch (mt)
        {
            case MT.Hair_left_subject: case MT.Hair_right_subject: return index >= 1 && index <= 3;
            case MT.Hair_left_style: case MT.Hair_right_style: return index >= 1 && index <= 6;
            case MT.Hair_left_type: case MT.Hair_right_type: return index >= 1 && index <= 3;
            case MT.Hair_left_color: case MT.Hair_right_color: case MT.Hair_front_color:
                return (index >= 1 && index <= 35) || index == GameState.colorfulIndex;
            case MT.Hair_front_style: case MT.Hair_decoration: case MT.Makeup_lip: case MT.Makeup_lipcolorful:
                return index == -1 || index >= 1;
            case MT.Makeup_eyebrow: case MT.Dressup_top: case MT.Dressup_headwear: case MT.Dressup_earrings:
            case MT.Dressup_glasses: case MT.Dressup_necklace:
                return index >= 0;
            default: return index >= 1;
        }
    }

    [Fact]
    public void EachCharacterStartsFromItsOwnLook_AndTheDesignIsACopyOfIt()
    {
        GameState state = GameState.Instance;
        int[] defaultTops = { 4, 1, 6, 10 };   // DressupViewController.OnTopClick's defaults
        for (int c = 1; c <= 4; c++)
        {
            state.SetMatchInitIndexs((GameState.Charater)c);
            state.SetMatchCustomIndexsSameToInitIndexs();
            foreach (MT mt in types)
            {
                int init = state.GetMatchInitIndex(mt);
                Assert.Equal(init, state.GetMatchCustomIndex(mt));
                Assert.True(init == -1 || Reachable(mt, init), mt + " of character " + c);
            }
            Assert.Equal(defaultTops[c - 1], state.GetMatchInitIndex(MT.Dressup_top));
            // InitHair loads white sprites and tints both sides with the left colour; no bangs.
            Assert.InRange(state.GetMatchInitIndex(MT.Hair_left_color), 1, 35);
            Assert.Equal(state.GetMatchInitIndex(MT.Hair_left_color), state.GetMatchInitIndex(MT.Hair_right_color));
            Assert.Equal(-1, state.GetMatchInitIndex(MT.Hair_front_style));
        }

        // Charater4's style 5: a tool writes the design, never the look it started from.
        state.SetMatchCustomIndex(MT.Hair_left_style, 6);
        Assert.Equal(5, state.GetMatchInitIndex(MT.Hair_left_style));
        state.SetMatchCustomIndexsSameToInitIndexs();
        Assert.Equal(5, state.GetMatchCustomIndex(MT.Hair_left_style));
    }

    [Fact]
    public void EveryLevelHasItsOwnTarget_ReachableWithTheTools_AndGradedOverMoreThanFourTypes()
    {
        GameState state = GameState.Instance;
        var rows = new HashSet<string>();
        for (int lv = 1; lv <= 18; lv++)
        {
            state.SetTargetIndexs((GameState.Level)lv);
            int[] target = types.Select(mt => state.GetMatchTargetIndex(mt)).ToArray();
            Assert.True(rows.Add(string.Join(",", target)), "level " + lv);
            // The grade divides by the scored count less four.
            Assert.True(target.Count(t => t != -2) > 4);
            foreach (MT mt in types)
            {
                int t = state.GetMatchTargetIndex(mt);
                Assert.True(t == -2 || Reachable(mt, t), mt + " of level " + lv);
            }
        }
    }

    [Fact]
    public void SubjectsHaveOneFolderAndCharEach_ByEnumAndByIndex()
    {
        GameState state = GameState.Instance;
        var names = new HashSet<string>();
        foreach (GameState.Subject s in Enum.GetValues(typeof(GameState.Subject)))
        {
            state.SetSubject(s);
            int index = state.GetSubjectIndex();
            Assert.InRange(index, 1, 3);
            Assert.Equal(state.GetSubjectStr(), state.GetSubjectStrByIndex(index));
            Assert.Equal(state.GetSubjectChar(), state.GetSubjectCharByIndex(index));
            Assert.True(names.Add(state.GetSubjectStr()) && names.Add(state.GetSubjectChar()));
        }
    }
}

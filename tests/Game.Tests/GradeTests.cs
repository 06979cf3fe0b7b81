using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The grade popup scores the design against the level's target, saves the level's score
/// and done mark, and leads to Hair (replay) or Map (exit).
/// </summary>
public class GradeTests : GameTest
{
    // A design matching the first `matching` scored types of the level's target and missing the rest.
    static void DesignMatching(GameState.Level level, int matching)
    {
        GameState state = GameState.Instance;
        state.SetLevel(level);
        state.SetTargetIndexs(level);
        foreach (GameState.MatchType mt in Enum.GetValues(typeof(GameState.MatchType)))
        {
            int target = state.GetMatchTargetIndex(mt);
            bool match = target != -2 && matching-- > 0;
            state.SetMatchCustomIndex(mt, match ? target : target + 1);
        }
    }

    // The prefab as the scene's Resources would hold it, opened as the Finish buttons open it.
    static GradePopupController OpenGrade()
    {
        var prefab = new GameObject("GradePopup", typeof(RectTransform));
        prefab.SetActive(false);
        var grade = prefab.AddComponent<GradePopupController>();
        grade.preloadSprites.Add("UI/Grade/beijingban.png");
        grade.m_bg = Part<Image>(prefab, "Bg");
        grade.m_targetImage = Part<Image>(prefab, "Target");
        grade.m_customImage = Part<RawImage>(prefab, "Custom");
        grade.m_stars = new[] { Part<Image>(prefab, "Star1").transform, Part<Image>(prefab, "Star2").transform, Part<Image>(prefab, "Star3").transform };
        grade.m_tips = new[] { Part<Image>(prefab, "Good").transform, Part<Image>(prefab, "TryAgain").transform };
        foreach (Transform t in grade.m_stars) t.gameObject.SetActive(false);
        foreach (Transform t in grade.m_tips) t.gameObject.SetActive(false);
        Host.AddAsset("GradePopup", prefab);

        GradePopupController popup = BasePopUp.Show<GradePopupController>("GradePopup");
        Assert.True(Host.RunUntil(() => popup.m_bg.sprite != null, 120));
        return popup;
    }

    static T Part<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    static int Stars(GradePopupController grade)
    {
        return Array.FindAll(grade.m_stars, s => s.gameObject.activeSelf).Length;
    }

    [Fact]
    public void GradeScoresTheDesign_SavesTheLevel_ThenReplayLoadsHairAndExitLoadsMap()
    {
        GameState.Instance.SetSubject(GameState.Subject.Soft);
        // 6 of the 12 scored types: 6 / (12 - 4) = 0.75, two stars and voice 15.
        DesignMatching(GameState.Level.Level9, 6);

        GradePopupController grade = OpenGrade();
        Assert.Equal(2, Stars(grade));
        Assert.True(grade.m_tips[0].gameObject.activeSelf);
        Assert.False(grade.m_tips[1].gameObject.activeSelf);
        Assert.Equal(15, Voice());
        Assert.True(Host.RunUntil(() => grade.m_targetImage.sprite != null, 10));
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("Level_score_9"));
        // Level 9 is the third level of the soft subject.
        Assert.Equal(1, PlayerPrefs.GetInt("SoftLevelDone_3"));

        grade.OnReplayClick();
        Assert.True(Host.RunUntil(() => Loading.current == null));
        Assert.False(grade);
        Assert.Equal("Hair", SceneManager.GetActiveScene().name);

        grade = OpenGrade();
        grade.OnExitClick();
        Assert.True(Host.RunUntil(() => Loading.current == null));
        Assert.False(grade);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(3, 0, 17)]   // 0.375: no star, the try-again tip
    [InlineData(4, 1, 14)]   // 0.5
    [InlineData(7, 3, 16)]   // 0.875
    [InlineData(12, 3, 16)]  // 1.5, counted as 1
    public void StarsAndVoiceFollowTheShareOfTheTargetMatched(int matching, int stars, int voice)
    {
        GameState.Instance.SetSubject(GameState.Subject.Cotton);
        DesignMatching(GameState.Level.Level14, matching);

        GradePopupController grade = OpenGrade();
        Assert.Equal(stars, Stars(grade));
        Assert.Equal(stars == 0, grade.m_tips[1].gameObject.activeSelf);
        Assert.Equal(voice, Voice());
        Assert.Equal(Math.Min(matching / 8f, 1f), PlayerPrefs.GetFloat("Level_score_14"));
    }
}

/*
 * Drives the Dressup screen through its UI controller and checks the results in GameState,
 * PlayerPrefs, the model's sprite renderers and the scene manager. Each test opens the screen with
 * ScreenKit, clicks or calls a control, then compares the saved match index with the one it
 * expects. Where an item image matters, the test first prepares it with ScreenKit.Image. It then
 * compares the colour that call returned with the first pixel of the part's sprite, so a wrong
 * image shows up as a wrong colour.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The dress-up items go on and off, all five categories mark the level, Next and Finish mark
/// the map and open the photo, Back saves the model and loads Makeup.
/// </summary>
public class DressupTests : GameTest
{
    [Fact]
    public void HeadwearGoesOnAndComesOff()
    {
        Color32 hat = ScreenKit.Image("Dressup/headwear/3.png", 200);
        DressupUIController ui = ScreenKit.OpenDressup().uiController;
        SpriteRenderer headwear = ScreenKit.Part("headwear");

        // The icon named "2" selects image 3, so the saved index is one above the icon's name. The
        // icon named "-1" clears the index to 0 and hides the part.
        ScreenKit.Click(ui.m_DressupHeadwearIcons.findChild("2"));
        Assert.Equal(3, GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Dressup_headwear));
        Assert.True(headwear.enabled);
        Assert.Equal(hat, (Color32)headwear.sprite.texture.GetPixel(0, 0));
        // A pick also starts the view's star particle.
        Assert.True(DressupManager.Instance.viewController.m_starBlinkParticle.isPlaying);

        ScreenKit.Click(ui.m_DressupHeadwearIcons.findChild("-1"));
        Assert.Equal(0, GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Dressup_headwear));
        Assert.False(headwear.enabled);
    }

    [Fact]
    public void EachCategoryDressesItsOwnPart_AndTheTopFallsBackToTheCharactersOwn()
    {
        DressupUIController ui = ScreenKit.OpenDressup().uiController;
        Color32 ownTop = ScreenKit.Image("Dressup/top/10.png", 30);
        // Each entry is the icon bar, the part's renderer name and the match type. The part name
        // is used twice: as the renderer's name and, lower-cased, as the folder of its item
        // images.
        var categories = new[]
        {
            (ui.m_DressupTopIcons, "Top", GameState.MatchType.Dressup_top),
            (ui.m_DressupEarringsIcons, "earrings", GameState.MatchType.Dressup_earrings),
            (ui.m_DressupGlassesIcons, "glasses", GameState.MatchType.Dressup_glasses),
            (ui.m_DressupNecklaceIcoHeadwear, "necklace", GameState.MatchType.Dressup_necklace),
        };
        // `tone += 40` yields the new value, so the four categories get 80, 120, 160 and 200. None
        // of these equals the 30 given to the character's own top, so a wrong fallback cannot
        // match by chance.
        byte tone = 40;
        foreach (var (bar, part, type) in categories)
        {
            Color32 item = ScreenKit.Image("Dressup/" + part.ToLower() + "/3.png", tone += 40);
            SpriteRenderer renderer = ScreenKit.Part(part);
            ScreenKit.Click(bar.findChild("2"));
            Assert.Equal(3, GameState.Instance.GetMatchCustomIndex(type));
            Assert.Equal(item, (Color32)renderer.sprite.texture.GetPixel(0, 0));

            ScreenKit.Click(bar.findChild("-1"));
            Assert.Equal(0, GameState.Instance.GetMatchCustomIndex(type));
            // Clearing the top brings back the character's own top (image 10) instead of hiding
            // the renderer. The other parts are hidden when cleared.
            if (part == "Top")
                Assert.Equal(ownTop, (Color32)renderer.sprite.texture.GetPixel(0, 0));
            else
                Assert.False(renderer.enabled);
        }
    }

    [Fact]
    public void AllFiveCategoriesDoneMarkTheLevel()
    {
        DressupManager page = ScreenKit.OpenDressup();
        // Every index except 4: -1 and 5 lie outside the five categories, and 0 to 3 are only four
        // of them. Together they must leave the level unmarked.
        foreach (int i in new[] { -1, 0, 1, 2, 3, 5 })
            page.uiController.MarkItemFinish(i);
        Assert.False(PlayerPrefs.HasKey("LEVEL_DONE"));
        Assert.False(page.levelfinishParticle.isPlaying);

        // Index 4 completes 0 to 4, so the level is marked. LEVEL_DONE is saved with the asserted
        // value 3, m_isFinish is set and the level-finish particle starts.
        page.uiController.MarkItemFinish(4);
        Assert.Equal(3, PlayerPrefs.GetInt("LEVEL_DONE"));
        Assert.True(page.m_isFinish);
        Assert.True(page.levelfinishParticle.isPlaying);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NextAndFinishMarkTheMapDoneAndShowThePhoto_ThenTheMapOrTheGrade(bool finish)
    {
        DressupUIController ui = ScreenKit.OpenDressup().uiController;
        ScreenKit.MainCamera();
        // Map is registered with an empty builder, so Next's scene change has a scene to load.
        Host.RegisterScene("Map", () => { });
        // With map 2 current and map 1 done, both buttons are expected to raise the saved done
        // mark to 2.
        UnlockManager.currentMap = 2;
        PlayerPrefs.SetInt("MapDone", 1);

        if (finish) ui.OnFinish(); else ui.OnNextBtnClick();
        Assert.Equal(2, UnlockManager.GetMapDone());
        var photo = Object.FindObjectOfType<PhotoPopUp>();
        // The photo's texture arrives some frames after the popup opens, so the test waits up to
        // 60 for it.
        Assert.True(Host.RunUntil(() => photo.m_photo.texture != null, 60));

        photo.Close();
        Host.RunFrames(1);
        var grade = Object.FindObjectOfType<GradePopupController>();
        // After the photo, Finish shows the grade popup over Dressup, holding the 300-pixel-wide
        // design. Next shows no grade and ends in Map once its loading is gone.
        if (finish)
        {
            Assert.Equal(300, grade.m_customTexture.width);
            Assert.Equal("Dressup", SceneManager.GetActiveScene().name);
        }
        else
        {
            Assert.Null(grade);
            Assert.True(Host.RunUntil(() => Loading.current == null));
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void BackSavesTheDressedModelAndMakeupShowsIt()
    {
        Color32 hat = ScreenKit.Image("Dressup/headwear/2.png", 90);
        DressupUIController ui = ScreenKit.OpenDressup().uiController;
        ScreenKit.Click(ui.m_DressupHeadwearIcons.findChild("1"));
        // Makeup is registered with its builder, so Back lands on a working Makeup screen that can
        // receive the model.
        Host.RegisterScene("Makeup", () => ScreenKit.Makeup(false));

        // Back leaves through a loading; the scene is only checked after that loading is removed.
        ui.OnPreBtnClick();
        Assert.True(Host.RunUntil(() => Loading.current == null));

        Assert.Equal("Makeup", SceneManager.GetActiveScene().name);
        Transform view = MakeupManager.Instance.viewController.transform;
        var headwear = view.findChild("Dressup->headwear").GetComponent<SpriteRenderer>();
        Assert.Equal(hat, (Color32)headwear.sprite.texture.GetPixel(0, 0));
        // the makeup tools paint on the carried model
        Assert.Equal(view.findChild("Dressup->EyeBrowPaintCanvas").GetComponent<RenderTexturePainter>(),
            MakeupManager.Instance.uiController.m_browTool.GetComponent<MakeupTool>().painterCanvas);
    }
}

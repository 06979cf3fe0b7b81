/*
 * Shows the result popup after a design. On start it sets the background, shows the level's
 * character image and the player's custom texture, then counts how many match types agree between
 * target and custom choices. The resulting percent lights up to three stars and picks a tip and a
 * voice line. It also marks the level done through UnlockManager and saves the percent to
 * PlayerPrefs. Replay and exit buttons close the popup and load another scene.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;

public class GradePopupController : BasePopUp
{
    public Image           m_targetImage;
    public RawImage        m_customImage;
    public Texture2D       m_customTexture;
    private int            m_totalScore;

    public Transform[]     m_stars;
    public Transform[]     m_tips;
    public Image           m_bg;

    protected override void OnStart()
	{
		base.OnStart ();

        Debug.Log("####  on start  ####");
        m_bg.sprite= loadedSprite["UI/Grade/beijingban.png"];


        ShowSelectLevelCharater ();

        ShowCustomDesginCharater ();

        ShowScore();
    }
    protected override void OnShow()
    {
        base.OnShow();
        
    }
    void ShowSelectLevelCharater()
    {
        GameState.Level level = GameState.Instance.GetLevel ();

        // Folds the level number into 1–6: level 7 gives 1, and level 12 gives 0, which becomes 6.
        int        imgIndex = ((int)level) % 6;
        if (imgIndex == 0) {
            imgIndex = 6;
        }
        string imgStr = "SelectLevel/" + GameState.Instance.GetSubjectStr () + "/" + imgIndex.ToString () + ".png";
        // The passed callback shrinks the loaded target image to a fixed scale.
        StartCoroutine (LoadSpriteAndReplace (imgStr, m_targetImage, delegate (Texture2D obj) {

            m_targetImage.transform.localScale = Vector3.one*0.4193421f;
        }));
    }

    void ShowCustomDesginCharater()
    {


        // Without a texture the custom image keeps whatever it showed before.
        if (m_customTexture) {
            m_customImage.texture = m_customTexture;
            m_customImage.SetNativeSize ();
            m_customImage.transform.localScale = Vector3.one * 0.2573055f;

            m_customImage.transform.localPosition = new Vector3 (0f,8f,0f);
        }
    }

    int GetScore()
    {
        int score = 0;
        int total = 0;
        foreach (GameState.MatchType mt in System.Enum.GetValues(typeof(GameState.MatchType))) {

            // A target index of -2 leaves that match type out of both the score and the total.
            if (GameState.Instance.GetMatchTargetIndex (mt) == -2) {
                Debug.Log ("####  mt  ####" + mt);
                continue;
            }
            // Every other type adds to the total and scores a point when the target and custom
            // indices are equal.
            if (GameState.Instance.GetMatchTargetIndex(mt) == GameState.Instance.GetMatchCustomIndex(mt))
            {
                score++;
            }
            total++;
        }

        // The denominator is four less than the counted types: four misses still score full.
        m_totalScore = total-4;
        return score;

    }

    void ShowScore()
    {
        int score = GetScore();
        // Capped at 1; with four or fewer counted types every design scores full.
        float scorePsercent = m_totalScore > 0 ? Mathf.Clamp01((float)score/m_totalScore) : 1f;

        // Stars add up: with 12 counted types the denominator is 8, so 6 matches give 0.75 and
        // light the first two stars.
        if (scorePsercent >= 0.5f) {
            m_stars[0].gameObject.SetActive (true);
        }

        if (scorePsercent >= 0.75f) {
            m_stars[1].gameObject.SetActive (true);
        }
        if (scorePsercent >= 0.8f) {
            m_stars[2].gameObject.SetActive (true);
        }


        // Exactly one of the two tips is shown, split at the same 0.5 as the first star.
        if (scorePsercent >= 0.5f) {

            m_tips [0].gameObject.SetActive (true);
        } else {
            m_tips [1].gameObject.SetActive (true);
        }

        // Voice lines follow the star bands: 14 for one star, 15 for two, 16 for three, and 17
        // below 0.5.
        if(scorePsercent >= 0.5f && scorePsercent <0.75f)            
        {
            GameAudio.Instance.PlayVO(14);
        }
        else if(scorePsercent >= 0.75f && scorePsercent <0.8f)
        {
            GameAudio.Instance.PlayVO(15);
        }
        else if(scorePsercent >= 0.8f && scorePsercent <= 1f)
        {
            GameAudio.Instance.PlayVO(16);
        }
        else
        {
            GameAudio.Instance.PlayVO(17);
        }

        // 标记完成
        MarkLevelFinish();

        // 保存分数用于显示解锁进度
        GameState.Level level = GameState.Instance.GetLevel();
        // The saved value is the clamped percent in the range 0–1, keyed by the level's number.
        string       key      = "Level_score_" + ((int)level).ToString();
        PlayerPrefs.SetFloat(key, scorePsercent);
        PlayerPrefs.Save();
    }

    public void OnReplayClick()
    {
        GameAudio.Instance.PlayCommonButton ();
        Close ();
        // Replay loads the Hair scene, while exit loads Map; both close first and pass 1f to
        // Loading.Create.
        Loading.Create ("Hair", 1f);
    }

    public void OnExitClick()
    {
        GameAudio.Instance.PlayCommonButton ();
        Close ();
        Loading.Create ("Map", 1f);
    }


    /// <summary>
    /// Returns false once RateUsClicked is 1. Otherwise it returns true in Free mode only for
    /// Charater1 or Charater4 on the Cotton subject, and in other modes only on Level1, Level7 or
    /// Level13.
    /// </summary>
    private bool CheckIfShowRateusAuto() {
        // 已点击ratus
        if (PlayerPrefs.GetInt("RateUsClicked", 0) == 1) return false;

        if (GameState.Instance.GetMode() == GameState.Mode.Free) {
            if (GameState.Instance.GetCharater() == GameState.Charater.Charater1 ||
               GameState.Instance.GetCharater() == GameState.Charater.Charater4) {
                if (GameState.Instance.GetSubject() == GameState.Subject.Cotton) {
                    // Check if will show rateus
                    return true;
                }
            }
        } else if (GameState.Instance.GetLevel () == GameState.Level.Level1 ||
            GameState.Instance.GetLevel() == GameState.Level.Level7 ||
            GameState.Instance.GetLevel() == GameState.Level.Level13)
        {
            return true;   
        }
        return false;
    }

    private void MarkLevelFinish()
    {
        int levelIndex = GameState.Instance.GetLevelIndex();
        // Uses GetLevelIndex instead of the level enum, folded into 1–6 the same way, so index 13
        // gives 1.
        int index      = levelIndex % 6;
        if (index==0) {
            index = 6;
        }

        GameState.Subject subj = GameState.Instance.GetSubject();
        // Subjects other than Hard, Soft and Cotton mark nothing.
        switch (subj) {
            case GameState.Subject.Hard:
                UnlockManager.SetHardLevelDone(index);
                break;
            case GameState.Subject.Soft:
                UnlockManager.SetSoftLevelDone(index);
                break;
            case GameState.Subject.Cotton:
                UnlockManager.SetCottonLevelDone(index);
                break;
        }
    }
}

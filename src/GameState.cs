using UnityEngine;

/// <summary>
/// The current play: character, subject (theme), level and the match indexes of the design. Each
/// MatchType holds an index: the character's initial look, the player's custom design and the
/// level's target, which the grade compares; -1 means none, a target of -2 is not scored.
/// </summary>
public class GameState
{
    public enum Mode
    {
        Free,
        Level
    }

    public enum Subject
    {
        Hard = 1,
        Soft,
        Cotton
    }

    public enum Charater
    {
        Charater1 = 1,
        Charater2,
        Charater3,
        Charater4
    }

    // Six levels a subject: 1-6 Hard, 7-12 Soft, 13-18 Cotton.
    public enum Level
    {
        Level1 = 1, Level2, Level3, Level4, Level5, Level6,
        Level7, Level8, Level9, Level10, Level11, Level12,
        Level13, Level14, Level15, Level16, Level17, Level18
    }

    // The column order of the tables below.
    public enum MatchType
    {
        Hair_left_subject,
        Hair_right_subject,
        Hair_left_style,
        Hair_right_style,
        Hair_left_type,
        Hair_right_type,
        Hair_left_color,
        Hair_right_color,
        Hair_front_style,
        Hair_front_color,
        Hair_decoration,
        Makeup_eyebrow,
        Makeup_eye,
        Makeup_eyelash,
        Makeup_eyeshadow,
        Makeup_blusher,
        Makeup_facepaint,
        Makeup_lip,
        Makeup_lipcolorful,
        Dressup_top,
        Dressup_headwear,
        Dressup_earrings,
        Dressup_glasses,
        Dressup_necklace
    }

    // The hair colour that loads the painted sprites (colour popup item 0); colours are 1 to 35.
    public const int colorfulIndex = 36;

    private static readonly string[] subjectStrs = { "hard", "soft", "cotton" };
    private static readonly string[] subjectChars = { "h", "s", "c" };

    // The tables below were made for this build: the game's own data is not in the files.
    // Columns in MatchType order: hair subject l/r, style l/r (1-6), type l/r (1-3), colour l/r
    // (1-35, or colorfulIndex), front style, front colour, decoration; makeup eyebrow, eye,
    // eyelash, eyeshadow, blusher, facepaint, lip, colourful lip; dressup top, headwear, earrings,
    // glasses, necklace.

    // The initial look of each character: both sides in one colour (InitHair tints both with the
    // left one), no bangs, the default top of DressupViewController.OnTopClick.
    private static readonly int[][] charaterInitIndexs =
    {
        new int[] {   1,   1,   2,   2,   2,   2,   1,   1,  -1,   1,  -1,   1,  -1,   1,  -1,  -1,  -1,  -1,  -1,   4,  -1,  -1,  -1,  -1 },   // Charater1
        new int[] {   2,   2,   1,   1,   1,   1,   7,   7,  -1,   7,  -1,   1,  -1,   1,  -1,  -1,  -1,  -1,  -1,   1,  -1,  -1,  -1,  -1 },   // Charater2
        new int[] {   3,   3,   3,   3,   3,   3,  14,  14,  -1,  14,  -1,   1,  -1,   1,  -1,  -1,  -1,  -1,  -1,   6,  -1,  -1,  -1,  -1 },   // Charater3
        new int[] {   1,   1,   5,   5,   1,   1,   9,   9,  -1,   9,  -1,   1,  -1,   1,  -1,  -1,  -1,  -1,  -1,  10,  -1,  -1,  -1,  -1 },   // Charater4
    };

    // The target of each level: twelve scored types, so the grade's denominator (scored - 4) is 8.
    private static readonly int[][] levelTargetIndexs =
    {
        new int[] {  -2,  -2,   1,   1,   3,   3,  16,  16,   2,  -2,   1,  -2,  -2,  -2,   2,  -2,  -2,   3,  -2,   5,   2,  -2,  -2,  -2 },   // Level1
        new int[] {  -2,  -2,   2,   3,   2,   2,   1,   1,  -1,  -2,   2,  -2,  -2,  -2,   1,  -2,  -2,   1,  -2,   2,   1,  -2,  -2,  -2 },   // Level2
        new int[] {  -2,  -2,   4,   4,   1,   1,  23,  23,   3,  -2,  -1,  -2,  -2,  -2,   4,  -2,  -2,   2,  -2,   7,   3,  -2,  -2,  -2 },   // Level3
        new int[] {  -2,  -2,   3,   5,   3,   1,  36,  36,   1,  -2,   3,  -2,  -2,  -2,   3,  -2,  -2,   5,  -2,   3,   4,  -2,  -2,  -2 },   // Level4
        new int[] {  -2,  -2,   6,   6,   2,   3,  12,  12,   4,  -2,   4,  -2,  -2,  -2,   5,  -2,  -2,   4,  -2,   8,   1,  -2,  -2,  -2 },   // Level5
        new int[] {  -2,  -2,   5,   2,   1,   2,  19,  19,  -1,  -2,   5,  -2,  -2,  -2,   6,  -2,  -2,   6,  -2,   9,   5,  -2,  -2,  -2 },   // Level6
        new int[] {  -2,  -2,   1,   2,   2,   1,  29,  29,   5,  -2,   1,  -2,  -2,  -2,   1,  -2,  -2,   2,  -2,   2,   6,  -2,  -2,  -2 },   // Level7
        new int[] {  -2,  -2,   3,   3,   3,   3,   5,   5,   2,  -2,  -1,  -2,  -2,  -2,   2,  -2,  -2,   1,  -2,   4,   2,  -2,  -2,  -2 },   // Level8
        new int[] {  -2,  -2,   2,   4,   1,   3,  17,  17,   6,  -2,   2,  -2,  -2,  -2,   3,  -2,  -2,   3,  -2,   6,   3,  -2,  -2,  -2 },   // Level9
        new int[] {  -2,  -2,   6,   5,   2,   2,  36,  36,  -1,  -2,   6,  -2,  -2,  -2,   4,  -2,  -2,   4,  -2,  10,   1,  -2,  -2,  -2 },   // Level10
        new int[] {  -2,  -2,   4,   1,   3,   2,  26,  26,   3,  -2,   3,  -2,  -2,  -2,   5,  -2,  -2,   5,  -2,   1,   4,  -2,  -2,  -2 },   // Level11
        new int[] {  -2,  -2,   5,   6,   1,   1,   2,   2,   1,  -2,   4,  -2,  -2,  -2,   6,  -2,  -2,   6,  -2,   7,   5,  -2,  -2,  -2 },   // Level12
        new int[] {  -2,  -2,   2,   2,   3,   3,  20,  20,   4,  -2,   5,  -2,  -2,  -2,   1,  -2,  -2,   3,  -2,   3,   2,  -2,  -2,  -2 },   // Level13
        new int[] {  -2,  -2,   1,   4,   2,   3,  13,  13,  -1,  -2,  -1,  -2,  -2,  -2,   2,  -2,  -2,   2,  -2,   5,   6,  -2,  -2,  -2 },   // Level14
        new int[] {  -2,  -2,   6,   3,   1,   2,  36,  36,   2,  -2,   6,  -2,  -2,  -2,   3,  -2,  -2,   1,  -2,   8,   3,  -2,  -2,  -2 },   // Level15
        new int[] {  -2,  -2,   3,   6,   2,   1,   9,   9,   5,  -2,   1,  -2,  -2,  -2,   4,  -2,  -2,   4,  -2,   9,   5,  -2,  -2,  -2 },   // Level16
        new int[] {  -2,  -2,   4,   5,   3,   2,  31,  31,   6,  -2,   2,  -2,  -2,  -2,   5,  -2,  -2,   5,  -2,   2,   1,  -2,  -2,  -2 },   // Level17
        new int[] {  -2,  -2,   5,   1,   1,   3,  22,  22,   3,  -2,   3,  -2,  -2,  -2,   6,  -2,  -2,   6,  -2,  10,   4,  -2,  -2,  -2 },   // Level18
    };

    private static GameState instance;

    public static GameState Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameState();
            }
            return instance;
        }
    }

    private Mode m_mode = Mode.Free;
    private Subject m_subject = Subject.Hard;
    private Charater m_charater = Charater.Charater1;
    private Level m_level = Level.Level1;

    // Init and target rows are read only; the custom design is a copy the tools write.
    private int[] m_initIndexs = charaterInitIndexs[0];
    private int[] m_customIndexs = (int[])charaterInitIndexs[0].Clone();
    private int[] m_targetIndexs = levelTargetIndexs[0];

    public void SetMode(Mode mode)
    {
        m_mode = mode;
    }

    public Mode GetMode()
    {
        return m_mode;
    }

    public void SetSubject(Subject subject)
    {
        m_subject = subject;
    }

    public Subject GetSubject()
    {
        return m_subject;
    }

    public int GetSubjectIndex()
    {
        return (int)m_subject;
    }

    // Folder name of the subject, e.g. "Makeup/eyebrow/hard/1.png".
    public string GetSubjectStr()
    {
        return GetSubjectStrByIndex((int)m_subject);
    }

    // File-name char of the subject, e.g. "Subject_bg_h".
    public string GetSubjectChar()
    {
        return GetSubjectCharByIndex((int)m_subject);
    }

    public string GetSubjectStrByIndex(int index)
    {
        return subjectStrs[index - 1];
    }

    public string GetSubjectCharByIndex(int index)
    {
        return subjectChars[index - 1];
    }

    public void SetCharater(Charater charater)
    {
        m_charater = charater;
    }

    public Charater GetCharater()
    {
        return m_charater;
    }

    public int GetCharaterIndex()
    {
        return (int)m_charater;
    }

    public void SetLevel(Level level)
    {
        m_level = level;
    }

    public Level GetLevel()
    {
        return m_level;
    }

    public int GetLevelIndex()
    {
        return (int)m_level;
    }

    public void SetMatchInitIndexs(Charater charater)
    {
        m_initIndexs = charaterInitIndexs[(int)charater - 1];
    }

    public int GetMatchInitIndex(MatchType type)
    {
        return m_initIndexs[(int)type];
    }

    // A new design starts from the character's initial look.
    public void SetMatchCustomIndexsSameToInitIndexs()
    {
        m_customIndexs = (int[])m_initIndexs.Clone();
    }

    public void SetMatchCustomIndex(MatchType type, int index)
    {
        m_customIndexs[(int)type] = index;
    }

    public int GetMatchCustomIndex(MatchType type)
    {
        return m_customIndexs[(int)type];
    }

    public void SetTargetIndexs(Level level)
    {
        m_targetIndexs = levelTargetIndexs[(int)level - 1];
    }

    public int GetMatchTargetIndex(MatchType type)
    {
        return m_targetIndexs[(int)type];
    }
}

using UnityEngine;

/// <summary>
/// What the Hair, Makeup and Dressup scenes hand on to each other: the model and its subject
/// background, kept across scene loads.
/// </summary>
public class GameManager
{
    static GameManager s_instance;

    public static GameManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameManager();
            }
            return s_instance;
        }
    }

    public GameObject savedModel;
    public GameObject savedSubjectBg;
}

/*
 * Holds sprite references for the home background and characters; Init and StartGame do nothing.
 */
using UnityEngine;
using DG.Tweening;

public class HomeViewController : BaseView
{
    public SpriteRenderer bg;
    public SpriteRenderer belle;
    public SpriteRenderer daniel;

    public SpriteRenderer bgFront;
    public SpriteRenderer light;

    public void Init()
    {
    }

    public void StartGame()
    {
    }

}

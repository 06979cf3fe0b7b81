/*
 * Popup type with no members, using only BasePopUp's behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BoomLagoon.Kit;

public class HairFrontPopupController : BasePopUp {

}

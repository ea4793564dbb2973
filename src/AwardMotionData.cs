/*
 * Pairs an award with the position its motion starts from.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AwardMotionData
{
    public Award awardData;
    public Vector3 posStart;
}

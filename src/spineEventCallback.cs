/*
 * Declares an empty spineEventCallback class with no members.
 */
using Spine;
using UnityEngine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;
using DG.Tweening;

class spineEventCallback
{
}

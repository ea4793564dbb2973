/*
 * MonoBehaviour whose Start and Update hooks are empty, so attaching it has no effect.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class testSpine : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}

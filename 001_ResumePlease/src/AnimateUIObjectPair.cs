/*
 * Inspector data: a UI RectTransform, its start and end positions, duration and restart delay.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimateUIObjectPair
{
    public RectTransform uiObject;
    public Vector2 startPos;
    public Vector2 endPos;
    public float duration;
    public float restartDelay;
}

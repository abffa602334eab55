/*
 * Inspector data pairing a UI Graphic with a float light time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BlinkPair
{
    public Graphic image;
    public float lightTime;
}

/*
 * Plays a looping jitter on a carriage, three hangers and an NPC by stepping a frame counter every
 * 0.1 seconds and applying fixed position offsets on chosen frames. Start records each object's
 * starting position, and frames 3 and 19 snap everything back to it, so offsets never build up
 * across cycles. Frame 20 resets the counter to 0, which makes one cycle 20 steps, about two
 * seconds.
 */
using UnityEngine;

public class CarriageAnimation : MonoBehaviour
{
    public Transform carriage;
    public Transform hangerL;
    public Transform hangerM;
    public Transform hangerR;
    public Transform npc;
    private Vector3 carriageOriginalPos;
    private Vector3 hangerLOriginalPos;
    private Vector3 hangerMOriginalPos;
    private Vector3 hangerROriginalPos;
    private Vector3 npcOriginalPos;
    /// <summary>
    /// Runs from 1 to 19, then 20 is turned into 0 on the same step; no case matches 0, so that
    /// step leaves all positions as they are.
    /// </summary>
    private int frame = 0;
    private float frameDuration = 0.1f;

    void Start()
    {
        // These are world positions captured once; anything else that moves these objects is
        // overwritten at the next restore frame.
        carriageOriginalPos = carriage.position;
        hangerLOriginalPos = hangerL.position;
        hangerMOriginalPos = hangerM.position;
        hangerROriginalPos = hangerR.position;
        npcOriginalPos = npc.position;

        StartCoroutine(AnimationLoop());
    }

    System.Collections.IEnumerator AnimationLoop()
    {
        while (true)
        {
            frame++;

            // Carriage animation
            switch (frame)
            {
                case 2: carriage.position += new Vector3(8, -8, 0); break;
                case 3: carriage.position = carriageOriginalPos; break;
                // Offsets add to the current position: the carriage sits at original +(0,-8) after
                // frame 4, +(8,-8) after 8, back at +(0,-8) after 9, and holds there until frame
                // 19.
                case 4: carriage.position += new Vector3(0, -8, 0); break;
                case 8: carriage.position += new Vector3(8, 0, 0); break;
                case 9: carriage.position += new Vector3(-8, 0, 0); break;
                case 19: carriage.position = carriageOriginalPos; break;
                case 20: frame = 0; break;
            }

            // Hanger L animation
            switch (frame)
            {
                case 2: hangerL.position += new Vector3(4, -4, 0); break;
                case 3: hangerL.position = hangerLOriginalPos; break;
                case 4: hangerL.position += new Vector3(8, -8, 0); break;
                case 8: hangerL.position += new Vector3(-4, 0, 0); break;
                case 9: hangerL.position += new Vector3(4, 0, 0); break;
                case 19: hangerL.position = hangerLOriginalPos; break;
            }

            // Hanger M animation
            switch (frame)
            {
                case 2: hangerM.position += new Vector3(4, -4, 0); break;
                case 3: hangerM.position = hangerMOriginalPos; break;
                // Hanger M has no frame 9 case, so it keeps original +(0,-12) from frame 8 until
                // frame 19.
                case 4: hangerM.position += new Vector3(-4, -12, 0); break;
                case 8: hangerM.position += new Vector3(4, 0, 0); break;
                case 19: hangerM.position = hangerMOriginalPos; break;
            }

            // Hanger R animation
            switch (frame)
            {
                case 2: hangerR.position += new Vector3(4, -8, 0); break;
                case 3: hangerR.position = hangerROriginalPos; break;
                case 4: hangerR.position += new Vector3(0, -4, 0); break;
                case 8: hangerR.position += new Vector3(4, -4, 0); break;
                case 9: hangerR.position += new Vector3(-4, 4, 0); break;
                case 19: hangerR.position = hangerROriginalPos; break;
            }

            // NPC animation
            switch (frame)
            {
                case 2: npc.position += new Vector3(8, 4, 0); break;
                case 3: npc.position = npcOriginalPos; break;
                case 4: npc.position += new Vector3(4, 0, 0); break;
                case 8: npc.position += new Vector3(4, 4, 0); break;
                case 9: npc.position += new Vector3(-4, -4, 0); break;
                case 19: npc.position = npcOriginalPos; break;
            }

            // WaitForSeconds uses scaled time, so the animation pauses when Time.timeScale is 0.
            yield return new WaitForSeconds(frameDuration);
        }
    }
}

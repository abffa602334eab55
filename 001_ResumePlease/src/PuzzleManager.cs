/*
 * Single scene manager that keeps every drag piece and decides when the puzzle is solved. Pieces
 * call CheckAllPiecesPlaced after they lock. When all pieces are locked, it hides
 * currentGameObject, shows targetGameObject and publishes the puzzle-complete event on the current
 * interview character.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleManager : MonoBehaviour
{
    public static PuzzleManager Instance;
    public GameObject currentGameObject;
    public GameObject targetGameObject;

    // Gather all puzzle pieces placed in the scene
    private PuzzlePieceDragHandler[] puzzlePieces;

    void Awake()
    {
        if (Instance == null)
        {
            // A second instance destroys its own game object, so the first one stays in Instance.
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Pieces are gathered 0.1 s after Start. A check that runs before then hits the null
        // branch below and does not complete.
        Invoke("FindPuzzlePieces", 0.1f);
    }

    void FindPuzzlePieces()
    {
        puzzlePieces = FindObjectsOfType<PuzzlePieceDragHandler>();
        Debug.Log(string.Format("Puzzle check: {0} pieces found" , puzzlePieces.Length));
    }


    public void CheckAllPiecesPlaced()
    {
        Debug.Log("Puzzle Status Check...");

        // The refind call returns without checking, so even if the last piece was just locked,
        // completion waits for the next call.
        if (puzzlePieces == null || puzzlePieces.Length == 0)
        {
            Debug.LogError("No puzzle piece...Refinding");
            // Re-find pieces if not found initially
            FindPuzzlePieces();
            return;
        }

        foreach (PuzzlePieceDragHandler piece in puzzlePieces)
        {
            // Stops at the first unlocked piece. For example, with 5 pieces and the third still
            // free, nothing is published.
            if (!piece.isLocked)
            {
                Debug.Log("Puzzle unfinished: " + piece.name + " unlocked");
                return; // Found an unlocked piece, puzzle is not complete
            }
        }

        // All pieces are locked, puzzle complete
        Debug.Log("Puzzle Done.");
        currentGameObject.SetActive(false);
        targetGameObject.SetActive(true);
        LevelManager.Instance.currentInterviewCharacter.Publish(new Event_InterviewPuzzleComplete());
    }
}

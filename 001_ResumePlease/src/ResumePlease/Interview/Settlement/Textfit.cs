using TMPro;
using UnityEngine;

namespace ResumePlease.Interview.Settlement
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class Textfit : MonoBehaviour
    {
        public RectTransform backgroundRect; // Assign the background RectTransform in Inspector
        public Vector2       padding = new Vector2(20f, 20f); // Padding around the text

        private TextMeshProUGUI textMeshPro;

        void Awake()
        {
            textMeshPro = GetComponent<TextMeshProUGUI>();
            // Sized once in Awake. Text assigned elsewhere later needs UpdateText or
            // AdjustBackgroundSize.
            AdjustBackgroundSize();
        }

        public void AdjustBackgroundSize()
        {
            // Get the preferred width and height of the text
            Vector2 preferredValues = textMeshPro.GetPreferredValues(textMeshPro.text);

            // Add padding to the preferred values
            backgroundRect.sizeDelta = new Vector2(preferredValues.x + padding.x, preferredValues.y + padding.y);
        }

        // Call this method to update the text and resize the background when the text changes
        public void UpdateText(string newText)
        {
            textMeshPro.text = newText;
            AdjustBackgroundSize();
        }
    }
}

/*
 * Splits text that holds a ruby tag into body text for mainText and a reading for rubyText, then
 * centres rubyText above the body. SetText restarts CoRefresh, which parses the text, waits one
 * frame, forces mesh updates and calls PositionRuby to place the ruby over the visible body
 * characters. The ruby stays hidden when there is no tag, no rubyText, or no visible body
 * characters.
 */
using System.Collections;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

/// <summary>
/// TextMeshProUGUI の振り仮名（ルビ）表示用コンポーネント。
/// 
/// 使い方:
///   SetText("こんちわ<r=わただ>ワタシ</r>ですよ");
/// 
/// - <r=よみがな>本文</r> の形式を解析し、本文側と振り仮名側のテキストを作る
/// - 本文テキストの子として、小さいルビ用 TMP を本文の上に配置する
/// - TMP 内蔵のタグ（<s>, </s>, など）が入ってきても、
///   本体テキスト側は TMP にそのまま任せ、本文の範囲は文字列長だけで計算する
///   （簡易ロジック。完全な処理ではない）
/// </summary>
public class TMPRubyText : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI mainText;
    [SerializeField] TextMeshProUGUI rubyText;
    /// <summary>
    /// Fraction of the main font size; with 36 it gives 14.4.
    /// </summary>
    [SerializeField] float rubyFontScale = 0.4f;
    /// <summary>
    /// Gap in mainText local units between the top of the body glyphs and the ruby's bottom edge.
    /// </summary>
    [SerializeField] float rubyYOffset = 2f;

    /// <summary>
    /// Group 1 is the reading and group 2 is the body. Only the first match is used, and Singleline
    /// lets the body span line breaks.
    /// </summary>
    static readonly Regex RubyRegex =
        new Regex("<r=(.*?)>(.*?)</r>", RegexOptions.Singleline);

    Coroutine _refreshCo;
    string _rawText = string.Empty;

    void Awake()
    {
        if (mainText == null)
        {
            mainText = GetComponent<TextMeshProUGUI>();
        }

        if (rubyText != null)
        {
            rubyText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ルビ付きテキストを設定する。
    /// 形式: "こんちわ<r=わただ>ワタシ</r>ですよ"
    /// LogBox からはこのメソッドを使うこと。
    /// </summary>
    public void SetText(string rawText)
    {
        _rawText = rawText ?? string.Empty;
        // Stops a refresh that is still waiting for its frame, so only the latest text is
        // positioned.
        if (_refreshCo != null)
        {
            StopCoroutine(_refreshCo);
        }
        _refreshCo = StartCoroutine(CoRefresh());
    }

    /// <summary>ルビタグを解析し、本文とルビを描画する。</summary>
    IEnumerator CoRefresh()
    {
        if (mainText == null)
        {
            yield break;
        }

        var match = RubyRegex.Match(_rawText);
        if (!match.Success)
        {
            // 装飾なし：そのまま
            mainText.text = _rawText;
            if (rubyText != null)
            {
                rubyText.gameObject.SetActive(false);
            }
            _refreshCo = null;
            yield break;
        }

        string reading = match.Groups[1].Value; // ふりがな
        string body = match.Groups[2].Value; // 本文
        // Example: "ab<r=x>CD</r>e" gives prefix "ab", body "CD" and cleaned "abCDe", with the
        // body at index 2 and length 2.
        string prefix = _rawText.Substring(0, match.Index);
        string suffix = _rawText.Substring(match.Index + match.Length);
        string cleaned = prefix + body + suffix;

        mainText.text = cleaned;

        if (rubyText == null)
        {
            _refreshCo = null;
            yield break;
        }

        rubyText.text = reading;
        // The ruby copies font, material and style, and centre alignment puts its midpoint over
        // the body.
        rubyText.font = mainText.font;
        rubyText.fontSharedMaterial = mainText.fontSharedMaterial;
        rubyText.fontStyle = mainText.fontStyle;
        rubyText.alignment = TextAlignmentOptions.Center;
        rubyText.fontSize = mainText.fontSize * rubyFontScale;
        rubyText.gameObject.SetActive(true);
        // Waits a frame so the new text is processed before character info is read.
        yield return null;

        Canvas.ForceUpdateCanvases();
        mainText.ForceMeshUpdate();
        rubyText.ForceMeshUpdate();

        PositionRuby(prefix.Length, body.Length);
        _refreshCo = null;
    }

    void PositionRuby(int startIndex, int length)
    {
        if (mainText == null || rubyText == null)
        {
            return;
        }

        var info = mainText.textInfo;
        if (info == null || info.characterCount == 0)
        {
            rubyText.gameObject.SetActive(false);
            return;
        }

        // Clamped so that a body running past the rendered character count does not index out of
        // range.
        int endIndexExclusive = Mathf.Min(startIndex + length, info.characterCount);

        int firstVisibleIndex = -1;
        int lastVisibleIndex = -1;
        // Invisible characters such as spaces are skipped, so the ruby spans only visible glyphs.
        for (int i = startIndex; i < endIndexExclusive; i++)
        {
            if (i < 0 || i >= info.characterCount || !info.characterInfo[i].isVisible)
            {
                continue;
            }
            if (firstVisibleIndex == -1)
            {
                firstVisibleIndex = i;
            }
            lastVisibleIndex = i;
        }

        if (firstVisibleIndex == -1 || lastVisibleIndex == -1)
        {
            rubyText.gameObject.SetActive(false);
            return;
        }
        var first = info.characterInfo[firstVisibleIndex];
        var last = info.characterInfo[lastVisibleIndex];

        // 左端と右端の座標を取得
        float leftX = first.bottomLeft.x;
        float rightX = last.topRight.x;

        // 区間の最も高いY座標を取得
        float maxY = float.MinValue;
        // Takes the highest top edge so the ruby clears the tallest glyph in the body.
        for (int i = firstVisibleIndex; i <= lastVisibleIndex; i++)
        {
            if (info.characterInfo[i].isVisible)
            {
                maxY = Mathf.Max(maxY, info.characterInfo[i].topLeft.y);
                maxY = Mathf.Max(maxY, info.characterInfo[i].topRight.y);
            }
        }

        // 本文テキストの子としてローカル座標で配置する
        RectTransform rubyRect = rubyText.rectTransform;
        RectTransform parentRect = mainText.rectTransform;

        // Reparented without keeping world position, so localPosition uses mainText's space, the
        // same space as the character info.
        rubyRect.SetParent(parentRect, false);
        rubyRect.anchorMin = new Vector2(0.5f, 0.5f);
        rubyRect.anchorMax = new Vector2(0.5f, 0.5f);
        rubyRect.pivot = new Vector2(0.5f, 0f);

        rubyText.rectTransform.localScale = Vector3.one;
        rubyText.rectTransform.localRotation = Quaternion.identity;

        rubyRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rubyText.preferredWidth);
        rubyRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rubyText.preferredHeight);

        // With a bottom pivot, the ruby's bottom centre lands here. Example: leftX -20, rightX 20,
        // maxY 15 and an offset of 2 give (0, 17).
        rubyRect.localPosition = new Vector3(
            (leftX + rightX) * 0.5f,
            maxY + rubyYOffset,
            0f
        );
    }
}

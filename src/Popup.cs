/*
 * Sizes a tooltip-style popup to its title and description text, places it next to a source widget
 * and keeps it inside a fixed screen area. Initialize sets the text and fits the background around
 * the printed text. It stacks the title above the description. It offsets the popup one way or the
 * other depending on whether GameManager.instance exists, then clamps the result.
 */
using UnityEngine;

public class Popup : LanguageUtil
{
    const float LIMIT_TOP_HEIGHT = 750f;

    public UIPanel panel;
    
    public UISprite Bg;
    public UILabel Title;
    public UILabel Des;
    public UISprite Dec;

    public void Initialize(string _title, string _text, UISprite _generator)
    {
        // Uses the source sprite's local position, width and height.
        Initialize(_title, _text, _generator.transform.localPosition, _generator.width, _generator.height);
    }

    public void Initialize(string _title, string _text, Vector3 pos, float width, float height)
    {
        // 表示要素が足りないなら何もしない
        if (Bg == null || Title == null || Des == null)
        {
            return;
        }

        Title.text = _title;
        Des.text = _text;
        if (Dec != null)
        {
            // Clearing the left anchor stops the anchor from overriding the position set at the
            // end.
            Dec.leftAnchor.target = null;
        }

        // テキストサイズ
        var titleSize = Title.printedSize;
        var desSize = Des.printedSize;

        // 背景サイズ
        var ex = Bg.GetAtlasSprite();
        Bg.pivot = UIWidget.Pivot.BottomLeft;
        // The atlas sprite's own width and height are added as padding around the text.
        Bg.width = (int)Mathf.Max(titleSize.x, desSize.x) + ex.width;
        Bg.height = Title.height + Des.height + ex.height + 5;

        // テキストの位置
        Des.cachedTransform.localPosition = new Vector2(ex.borderLeft, ex.borderBottom + Des.height);
        Title.cachedTransform.localPosition = Des.cachedTransform.localPosition + Vector3.up * (Title.height * 0.5f + 5);

        //制限される領域
        Rect limit = new Rect(0f, 0f, LIMIT_TOP_HEIGHT, 1334);
        // Centers the area on the origin: x runs from -375 to 375 and y from -667 to 667.
        limit.position -= limit.size * 0.5f;
        
        // 有効な画面コンポーネント付きの座標変換
        if (GameManager.instance)
        {
            // 中央下に出す
            pos.x = pos.x - Bg.width / 2f;
            pos.y = pos.y + 60;
        }
        else
        {
            // 左に出す
            pos.x = pos.x - Bg.width - 20;
            // The popup's right edge sits 20 units left of the source and its bottom one source
            // height lower. The next step lowers the top limit: the height becomes 1334 - 292 =
            // 1042 from -667, so y ends at 375.
            pos.y = pos.y - height;

            // 上部は表示に対して二画面ほどの余剰がある
            limit.height -= (limit.height - LIMIT_TOP_HEIGHT) * 0.5f;
        }

        base.transform.localPosition = pos;


        // 最終的な座標の取得
        pos = base.transform.position;
        // World positions are scaled by 667 into the limit's units, clamped so the background
        // (pivoted at bottom left) stays inside, then scaled back.
        float xrate = 667f;
        pos.x = Mathf.Clamp(pos.x * xrate, limit.xMin, limit.xMax - Bg.width) / xrate;
        pos.y = Mathf.Clamp(pos.y * xrate, limit.yMin, limit.yMax - Bg.height) / xrate;
        base.transform.position = pos;

        // 箱の位置
        if (Dec != null)
        {
            Dec.cachedTransform.localPosition = new Vector3(Bg.width - ex.borderRight, Dec.height * 0.5f, 0);
        }
    }
}

/*
 * Renders a three-line spinning label roulette off-screen. An orthographic camera draws its child
 * labels and a background quad into one of two render textures, alternating every BattleUpdate,
 * while the quad shows the other texture at alpha 0.8, so the previous frame feeds back into the
 * new one. Create builds everything under a UICamera, RouletteStart picks a random start and a
 * target landing on selectIndex, and BattleUpdate scrolls the labels and swaps textures.
 * SetUITexture lets an outside UITexture show the result through the shared material.
 */
using UnityEngine;
using GameBattle;

[RequireComponent(typeof(Camera))]
public class BattleItemRoulette : MonoBehaviour
{
    /// <summary>
    /// Minimum spin distance in label steps; RouletteStart raises the loop count until label count
    /// times loops reaches at least this.
    /// </summary>
    const int MIN_ROULETTE = 25;

    Camera view;
    UITexture backUI;
    Material targetMat;
    RenderTexture[] renders = new RenderTexture[2];
    UILabel[] uLabels = new UILabel[3];
    string[] labels;
    GameUtility.CLerp rouletteT = 2.5f;
    GameUtility.CLerp blendT = 2.5f;
    Transform cachedTransform;
    int width, height;
    bool isMainRenderer;

    public bool isMotion { get { return !rouletteT.isEnd; } }

    public static BattleItemRoulette Create(UICamera uc, int width, int height, UILabel label)
    {
        var roulette = new GameObject("roulette", typeof(BattleItemRoulette)).GetComponent<BattleItemRoulette>();
        ChildSetup(roulette.transform, uc.transform);
        roulette.Initialize(uc, width, height, label);
        return roulette;
    }

    void Initialize(UICamera uc, int width, int height, UILabel sampleLabel)
    {
        var camera = uc.cachedCamera;

        view = GetComponent<Camera>();
        // A clip range of ±0.1 around the camera limits the render to objects at its own depth,
        // that is, its children.
        view.nearClipPlane = -0.1f;
        view.farClipPlane = 0.1f;
        view.backgroundColor = Color.black;
        view.orthographic = true;

        rouletteT.start = 0f;
        rouletteT.easing = GameUtility.EaseOutCubic;
        blendT.start = 0f;
        // This easing gives 1.0 at t 0 and 1, dipping to 0.75 at t 0.5, so labels fade slightly
        // mid-spin.
        blendT.easing = t =>
        {
            t -= .5f;
            return t * t + .75f;
        };

        float screenAspect = (float)Screen.width / Screen.height;
        float virtualAspect = SystemConfig.virtualScreenWidth / SystemConfig.virtualScreenHeight;
        float aspect = (float)width / height;
        // The orthographic size is scaled so that the texture's pixel width or height matches the
        // UI camera's scale, depending on whether the screen is wider or narrower than the
        // texture.
        if (aspect < screenAspect)
        {
            // virtual想定画面領域を上下の余白に合わせてスケール
            float forFitHeight = (screenAspect <= virtualAspect) ? SystemConfig.virtualScreenWidth : SystemConfig.virtualScreenHeight * screenAspect;
            view.orthographicSize = camera.orthographicSize * (width / forFitHeight) / camera.rect.height;
        }
        else
        {
            // virtual想定画面領域を左右の余白に合わせてスケール 
            float forFitWidth = (virtualAspect <= screenAspect) ? SystemConfig.virtualScreenHeight : SystemConfig.virtualScreenWidth / screenAspect;
            view.orthographicSize = camera.orthographicSize * (height / forFitWidth) / camera.rect.height;
        }

        cachedTransform = transform;
        // Moved along local z by a distance derived from the UI camera's far plane and the virtual
        // screen height.
        cachedTransform.localPosition = Vector3.forward * ((camera.farClipPlane - view.nearClipPlane) * SystemConfig.virtualScreenHeight / 2f);

        this.width = width;
        this.height = height;

        //ラベルの登録。sampleLabel に渡すのは中央のラベルで、他のラベルはこのsampleLabel からコピーする
        uLabels[0] = SetupLabel(sampleLabel);
        uLabels[1] = SetupLabel(UnityEngine.Object.Instantiate(sampleLabel) as UILabel);
        uLabels[2] = SetupLabel(UnityEngine.Object.Instantiate(sampleLabel) as UILabel);

        // ラベルの見た目もラジアルブラーを掛けて欲しいので、UITexture で描画しつつ、そこに Camera.targetTexture を当てる
        renders[0] = new RenderTexture(width, height, 0);
        renders[1] = new RenderTexture(width, height, 0);
        targetMat = new Material(Shader.Find("Custom/NT/AddTexColor"));
        backUI = new GameObject("backUI", typeof(UITexture)).GetComponent<UITexture>();
        backUI.width = width;
        backUI.height = height;
        backUI.alpha = 0.8f;
        backUI.depth = -1;
        ChildSetup(backUI.cachedTransform, cachedTransform);
        // The quad sits one unit below the labels and at depth -1, so the labels draw over the
        // fed-back previous frame.
        backUI.cachedTransform.localPosition = Vector3.down;

        SetRender(true);
    }

    void OnDestroy()
    {
        if (backUI)
        {
            Destroy(backUI.cachedGameObject);
        }
        backUI = null;
        for (int i = renders.Length - 1; 0 <= i; i--)
        {
            if (renders[i])
            {
                Destroy(renders[i]);
            }
            renders[i] = null;
        }
    }

    public void BattleUpdate()
    {
        if (isMotion)
        {
            // ラベルの位置補正値とフェードの値
            rouletteT.time = blendT.time = 1f;
            // Shifting by 0.5 splits the value into a label index and a fraction; for example 7.3
            // gives index 7 and tt 0.8.
            float py = rouletteT + .5f;
            int currentIndex = Mathf.FloorToInt(py);
            float tt = py - currentIndex;
            float alpha = blendT;

            // ラベルを描画
            // ラベルの文字列の選択と位置・表示設定。
            // ただし、ラベルの文字列は1～3つ目のラベルが反映される。
            float offset = -(uLabels[0].height * (1.5f - tt));
            int labelStringCnt = labels.Length;
            for (int i = uLabels.Length - 1; 0 <= i; i--)
            {
                UILabel label = uLabels[i];
                // Texts wrap around the list; with 5 labels and index 7, uLabels[0..2] show labels
                // 1, 2 and 3.
                label.text = labels[(currentIndex + i - 1 + labelStringCnt) % labelStringCnt];
                label.alpha = alpha;
                label.cachedTransform.localPosition = Vector3.down * offset;
                offset += label.height;
            }
        }

        // 見られるテクスチャを更新する
        SetRender(!isMainRenderer);
    }

    public void SetUITexture(UITexture texture)
    {
        texture.material = targetMat;
        texture.width = width;
        texture.height = height;
    }

    public void RouletteStart(string[] labels, int selectIndex)
    {
        int labelCnt = labels.Length;
        // An empty list leaves the current labels and motion unchanged.
        if (labelCnt == 0) return;

        // ラベルをセット
        this.labels = labels;
        // ルーレットの開始位置をランダムに決める
        blendT.start = 0f;
        blendT.next = 1f;
        // The start keeps the current position modulo the label count and adds a random whole
        // offset from 0 to labelCnt - 1.
        rouletteT.start = Mathf.Repeat(rouletteT, labelCnt) + Random.Range(0, labelCnt);
        int lotationCnt = 0;
        //役者の数が 2 の場合に数字が点滅してしまいます
        for (; labelCnt * lotationCnt < MIN_ROULETTE; lotationCnt++) { }
        // The target is a whole number of loops plus selectIndex. With 5 labels and selectIndex 2,
        // the loops are max(5, 3..7), giving 27 to 37; at an integer end uLabels[1] rests at y 0
        // showing labels[2].
        rouletteT.next = labelCnt * Mathf.Max(lotationCnt, Random.Range(3, 8)) + selectIndex;
    }

    void SetRender(bool main)
    {
        view.targetTexture = renders[main ? 0 : 1];
        backUI.mainTexture = renders[main ? 1 : 0];
        // The outside texture uses the material, so it always gets the texture the camera is
        // currently drawing into.
        targetMat.mainTexture = view.targetTexture;
        isMainRenderer = main;
    }

    UILabel SetupLabel(UILabel label)
    {
        ChildSetup(label.cachedTransform, cachedTransform);
        // Instantiate adds "(Clone)" to copied names; stripping it keeps all three labels named
        // like the sample.
        label.name = label.name.Replace("(Clone)", string.Empty);
        return label;
    }

    static void ChildSetup(Transform trans, Transform parent)
    {
        trans.parent = parent;
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;
        trans.localRotation = Quaternion.identity;
    }
}

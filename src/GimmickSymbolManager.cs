/*
 * Shows a mission's gimmick icons in a grid, plus a popup that describes the icon under the
 * pointer. InitGimmickData rebuilds the icons from ExternalData, repositions the grid and fits a
 * box collider around them. Press and drag events then hit-test the pointer against each icon and
 * show or hide the popup. SelectIndex is shared between the hit test and the popup, so the popup
 * is rebuilt only when the icon under the pointer changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GimmickSymbolManager : LanguageUtil
{
    public VirtualResolution virtualResolution;

    private Popup gimmickSymbolPopup;

    public UIGrid gimmickGrid;

    public BoxCollider gimmickCollider;

    protected uint missionId;

    /// <summary>
    /// Returned by the hit test when the pointer is over no icon; SelectIndex uses the same -1 for
    /// no selection.
    /// </summary>
    private const int INDEX_OUT_OF_RANDE = -1;

    protected int GimmickCount { get; set; }

    protected List<GimmickSymbolLoader> gimmickIcons = new List<GimmickSymbolLoader>();

    protected int SelectIndex = -1;

    public GameObject gimmickBG;

    public GameObject noneText;

    /// <summary>
    /// The popup is instantiated from a Resources prefab, placed at this object's local origin on
    /// its layer, and starts hidden.
    /// </summary>
    private void Awake()
    {
        Object original = Resources.Load("Prefabs/Common/Popup");
        gimmickSymbolPopup = ((GameObject)Object.Instantiate(original)).GetComponent<Popup>();
        gimmickSymbolPopup.gameObject.layer = base.gameObject.layer;
        gimmickSymbolPopup.transform.SetParent(base.transform);
        gimmickSymbolPopup.transform.localPosition = Vector3.zero;
        gimmickSymbolPopup.transform.localScale = Vector3.one;
        OnReleaseGimmickSymbol();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void InitGimmickData(uint id, bool windowFlag = false)
    {
        missionId = id;
        // Resetting the selection makes the next press show the popup even if it lands on the same
        // index as before.
        SelectIndex = -1;
        if (SingleObject<ExternalData>.isInstance)
        {
            ExternalData externalData = SingleObject<ExternalData>.instance;
            List<GimmickData> gimmickList = externalData.GetGimmickDataList();
            // Old icons are destroyed only when ExternalData exists; otherwise the previous icons
            // stay and are measured again below.
            Delete();
            if (externalData.mapGimmickListData.ContainsKey(missionId))
            {
                foreach (int item in externalData.mapGimmickListData[missionId])
                {
                    // Ids without gimmick data are skipped, the rest use the first match, and
                    // disabled gimmicks get no icon.
                    if (!gimmickList.Exists((GimmickData gmcId) => gmcId.typeId == item))
                    {
                        continue;
                    }
                    GimmickData gimmickData = gimmickList.Find((GimmickData gmcId) => gmcId.typeId == item);
                    if (gimmickData.enabled)
                    {
                        GameObject gameObject = new GameObject("GimmickIcons_" + gimmickData.typeId);
                        gameObject.layer = base.gameObject.layer;
                        GimmickSymbolLoader gimmickSymbolLoader = gameObject.AddComponent<GimmickSymbolLoader>();
                        gimmickSymbolLoader.Initialize(gimmickData, 20);
                        // The load callback is empty, so the layout below does not wait for the
                        // texture.
                        gimmickSymbolLoader.LoadIconTexture(gimmickData.imageId, () => { });
                        gimmickSymbolLoader.transform.parent = gimmickGrid.transform;
                        gimmickSymbolLoader.transform.localPosition = Vector3.zero;
                        gimmickSymbolLoader.transform.localScale = Vector3.one;
                        gimmickIcons.Add(gimmickSymbolLoader);
                    }
                }
            }
        }
        gimmickGrid.Reposition();
        if (gimmickIcons.Count > 0)
        {
            noneText.SetActive(false);
            // The extremes start at 0, so the bounds always include the grid origin. Icons at x 0,
            // 80 and 160 give minX 0 and maxX 160.
            float minX = 0f;
            float maxX = 0f;
            float minY = 0f;
            float maxY = 0f;
            foreach (GimmickSymbolLoader gimmickIcon in gimmickIcons)
            {
                if (minX > gimmickIcon.transform.localPosition.x)
                {
                    minX = gimmickIcon.transform.localPosition.x;
                }
                if (maxX < gimmickIcon.transform.localPosition.x)
                {
                    maxX = gimmickIcon.transform.localPosition.x;
                }
                if (minY > gimmickIcon.transform.localPosition.y)
                {
                    minY = gimmickIcon.transform.localPosition.y;
                }
                if (maxY < gimmickIcon.transform.localPosition.y)
                {
                    maxY = gimmickIcon.transform.localPosition.y;
                }
            }
            // Adding one icon's size covers half an icon past each outer centre: centres 0 to 160
            // with 64-wide icons give a width of 224. The first icon's size is used for all of
            // them.
            float x = maxX - minX + gimmickIcons[0].Texture.width;
            float y = maxY - minY + gimmickIcons[0].Texture.height;
            // The collider centre is the midpoint of the extremes, (0 + 160) / 2 = 80 in the same
            // example.
            gimmickCollider.center = new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, 0f);
            gimmickCollider.size = new Vector3(x, y, gimmickCollider.size.z);
        }
        else
        {
            noneText.SetActive(true);
        }
        // When windowFlag is true, the background is hidden.
        gimmickBG.SetActive(!windowFlag);
    }

    public void Delete()
    {
        foreach (GimmickSymbolLoader gimmickIcon in gimmickIcons)
        {
            Object.Destroy(gimmickIcon.gameObject);
        }
        gimmickIcons.Clear();
    }

    /// <summary>
    /// Alpha is restored because a release sets it to 0.
    /// </summary>
    private void ShowWindow(Vector3 setPosition, string name, string exp)
    {
        gimmickSymbolPopup.panel.alpha = 1f;
        gimmickSymbolPopup.Initialize(name, exp, setPosition, 0f, 0f);
    }

    private void OnReleaseGimmickSymbol()
    {
        gimmickSymbolPopup.panel.alpha = 0f;
    }

    /// <summary>
    /// A press runs a hit test, and a release clears the selection and hides the popup.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            OnGrab();
        }
        else
        {
            OnDrop();
        }
    }

    /// <summary>
    /// Every drag step re-tests the pointer, so sliding from one icon to another switches the
    /// popup.
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        OnGrab();
    }

    private void OnGrab()
    {
        int iconIndex = CheckInGimmickIcon();
        // An unchanged index needs no work, which also covers the pointer staying off every icon.
        if (iconIndex == SelectIndex)
        {
            return;
        }
        SelectIndex = iconIndex;
        if (SelectIndex >= 0 && SelectIndex < gimmickIcons.Count)
        {
            string title = SingleObject<ExternalData>.instance.GetLanguageData(gimmickIcons[SelectIndex].GimmickData.titleLangId);
            string explanation = SingleObject<ExternalData>.instance.GetLanguageData(gimmickIcons[SelectIndex].GimmickData.textLangId);
            Vector3 localPosition = gimmickIcons[SelectIndex].transform.localPosition;
            // The popup is placed 100 units above the icon centre, in local coordinates.
            ShowWindow(new Vector3(localPosition.x, localPosition.y + 100f, localPosition.z), title, explanation);
        }
        else
        {
            OnReleaseGimmickSymbol();
        }
    }

    private int CheckInGimmickIcon()
    {
        // The object and the pointer are both converted to virtual-resolution coordinates. The
        // pointer is then made relative to this object so it can be compared with the icon local
        // positions.
        Vector3 origin = virtualResolution.TransformToVirtual(base.transform.position);
        Vector3 mousePosition = virtualResolution.GetMousePosition(Input.mousePosition);
        float pointerX = mousePosition.x - origin.x;
        float pointerY = mousePosition.y - origin.y;
        int result = INDEX_OUT_OF_RANDE;
        for (int i = 0; i < gimmickIcons.Count; i++)
        {
            float left = gimmickIcons[i].transform.localPosition.x - (gimmickIcons[i].Texture.width / 2);
            float right = gimmickIcons[i].transform.localPosition.x + (gimmickIcons[i].Texture.width / 2);
            float top = gimmickIcons[i].transform.localPosition.y + (gimmickIcons[i].Texture.height / 2);
            float bottom = gimmickIcons[i].transform.localPosition.y - (gimmickIcons[i].Texture.height / 2);
            // Strict comparisons exclude the edges. If icons overlap, the last one in the list
            // wins because the loop does not stop at the first hit.
            if (left < pointerX && right > pointerX && top > pointerY && bottom < pointerY)
            {
                result = i;
            }
        }
        return result;
    }

    private void OnDrop()
    {
        // Clearing the index means the next press on the same icon shows the popup again.
        SelectIndex = -1;
        OnReleaseGimmickSymbol();
    }
}

/*
 * Looks up a help image by key and shows it on this object's UITexture at the image's own pixel
 * size. The UITexture is fetched on first use and is returned even when no image was found, in
 * which case it is left unchanged.
 */
using UnityEngine;

public class HelpTexture : MonoBehaviour
{
    private UITexture uiTexture;

    public ExternalData ed => SingleObject<ExternalData>.instance;

    public UITexture GetTexture(string _key)
    {
        if (!uiTexture)
        {
            uiTexture = GetComponent<UITexture>();
        }
        Texture2D helpTexture = ed.rm.GetHelpTexture(_key);
        if ((bool)uiTexture && (bool)helpTexture)
        {
            uiTexture.mainTexture = helpTexture;
            uiTexture.material = ResourceManager.CreateMaterial(helpTexture);
            uiTexture.width = helpTexture.width;
            uiTexture.height = helpTexture.height;
        }
        return uiTexture;
    }
}

// Stand-in for the NGUI plug-in's UITexture, a widget that shows a texture.
public class UITexture : UIWidget
{
    public UnityEngine.Texture mainTexture;
}

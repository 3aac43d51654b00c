// Stand-in for the game's smoke post effect: it keeps the render-texture source it is handed and
// draws nothing.
using System;
using UnityEngine;

public class TopPostEffectController : MonoBehaviour
{
    public Func<RenderTexture[]> RenderTextureDelegate { get; private set; }

    public void SetRenderTextureDelegate(Func<RenderTexture[]> render_texture_delegate) { RenderTextureDelegate = render_texture_delegate; }
}

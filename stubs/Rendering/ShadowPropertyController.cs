// Stand-in for the game's shadow settings: it keeps the shadow texture and light matrix sources it
// is handed, and the renderers under it that it would feed, and draws nothing.
using System;
using UnityEngine;

public class ShadowPropertyController : MonoBehaviour
{
    public Func<RenderTexture> RenderTextureDelegate { get; private set; }
    public Func<Matrix4x4> LightVPMatrixDelegate { get; private set; }
    public Renderer[] Targets { get; private set; }

    public void SetRenderTextureDelegate(Func<RenderTexture> render_texture_delegate) { RenderTextureDelegate = render_texture_delegate; }

    public void SetLightVPMatrixDelegate(Func<Matrix4x4> matrix_delegate) { LightVPMatrixDelegate = matrix_delegate; }

    public void UpdateTargets() { Targets = GetComponentsInChildren<Renderer>(); }
}

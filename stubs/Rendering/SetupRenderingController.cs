// Stand-in for the game's render-only class that sets up the render textures and the shadow
// camera: it hands out what it keeps and draws nothing.
using UnityEngine;

public class SetupRenderingController : MonoBehaviour
{
    private readonly RenderTexture[] mRenderTextures = { new RenderTexture(1920, 1080, 24), new RenderTexture(1920, 1080, 24) };
    private readonly RenderTexture mShadowTexture = new RenderTexture(1024, 1024, 24);

    public RenderTexture[] GetRenderTextures() { return mRenderTextures; }

    public RenderTexture GetShadowTexture() { return mShadowTexture; }

    public Matrix4x4 GetShadowCameraVPMatrix() { return Matrix4x4.identity; }
}

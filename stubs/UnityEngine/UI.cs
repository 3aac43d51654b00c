// Stand-in for the Unity engine's UI: UIBehaviour, Text and the mesh-modifier hooks. A Text builds
// a vertex stream (two triangles, six vertices, per visible character, laid out in lines by font
// size) and hands it to the IMeshModifier components on its object at the end of the frame in which
// its text changed, as Unity's Graphic rebuild does. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(Mesh mesh);
        void ModifyMesh(VertexHelper verts);
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> mVertices = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(mVertices);
        }

        public void Clear() { mVertices.Clear(); }

        public void AddUIVertexTriangleStream(List<UIVertex> stream) { mVertices.AddRange(stream); }

        internal List<UIVertex> Vertices { get { return mVertices; } }
    }

    public class Text : UIBehaviour
    {
        private static readonly List<Text> sDirty = new List<Text>();

        [SerializeField] private string mText = "";
        [SerializeField] private Font mFont;
        [SerializeField] private int mFontSize = 14;

        public string text { get { return mText; } set { mText = value ?? ""; SetDirty(); } }
        public Font font { get { return mFont; } set { mFont = value; SetDirty(); } }
        public int fontSize { get { return mFontSize; } set { mFontSize = value; SetDirty(); } }

        private void OnEnable() { SetDirty(); }

        private void SetDirty() { if (!sDirty.Contains(this)) sDirty.Add(this); }

        internal static void RebuildDirty()
        {
            var dirty = sDirty.ToArray();
            sDirty.Clear();
            foreach (var t in dirty) if (t.IsActive()) t.Rebuild();
        }

        private void Rebuild()
        {
            var helper = new VertexHelper();
            var column = 0;
            var line = 0;
            foreach (var ch in mText)
            {
                if (ch == '\n') { column = 0; ++line; continue; }
                if (!char.IsWhiteSpace(ch))
                {
                    float left = column * mFontSize, right = left + mFontSize, top = -line * mFontSize, bottom = top - mFontSize;
                    var quad = new[] { new Vector3(left, top), new Vector3(right, top), new Vector3(right, bottom), new Vector3(left, bottom) };
                    foreach (var index in new[] { 0, 1, 2, 2, 3, 0 }) helper.Vertices.Add(new UIVertex { position = quad[index] });
                }
                ++column;
            }
            foreach (var modifier in GetComponents<IMeshModifier>()) modifier.ModifyMesh(helper);
        }
    }
}

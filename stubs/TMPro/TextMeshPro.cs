// Stand-in for TextMesh Pro: text components that hold their text, colour and alpha; nothing is drawn.
// bounds grows with the text, a line of 0.5 units a line.
using UnityEngine;

namespace TMPro
{
    [RequireComponent(typeof(MeshRenderer))]
    public class TMP_Text : MonoBehaviour
    {
        string content = "";
        Color tint = Color.white;

        public string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }

        public Color color
        {
            get { return tint; }
            set { tint = value; }
        }

        public float alpha
        {
            get { return tint.a; }
            set { tint.a = value; }
        }

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(0f, content.Split('\n').Length * 0.5f, 0f)); }
        }
    }

    public class TextMeshPro : TMP_Text { }
}

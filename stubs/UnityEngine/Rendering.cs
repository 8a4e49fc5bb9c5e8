// Stand-in for the Unity engine: Renderer, Camera, textures and sprites (no drawing; sizes only).
namespace UnityEngine
{
    /// <summary>Host API: <c>boundsSize</c> is the drawn size; <c>bounds</c> is centred on the
    /// object's position with that size scaled by lossyScale.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        internal override bool SelfEnabled => enabled;
        public Vector3 boundsSize { get; set; } = Vector3.one;
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(boundsSize, transform.lossyScale));
    }

    /// <summary>Orthographic camera; its pixel size is the screen's.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>A blank texture: only its size is kept.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Compile-only: nothing is drawn here, so nothing is read.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>The PNG signature and IHDR chunk of a blank image of this size (no pixel data).</summary>
        public byte[] EncodeToPNG()
        {
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52,
                0, 0, 0, 0, 0, 0, 0, 0, 8, 2, 0, 0, 0, 0, 0, 0, 0 };
            for (int i = 0; i < 4; i++) { png[16 + i] = (byte)(width >> (24 - 8 * i)); png[20 + i] = (byte)(height >> (24 - 8 * i)); }
            return png;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>Fails, as in Unity, when the rect does not lie inside the texture.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) throw new System.ArgumentNullException(nameof(texture));
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
                throw new System.ArgumentException($"Could not create sprite ({rect.x:F6}, {rect.y:F6}, {rect.width:F6}, {rect.height:F6}) from a {texture.width}x{texture.height} texture.");
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }
}

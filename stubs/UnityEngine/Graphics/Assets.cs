// Stands in for Unity's asset types Material, Shader, Texture, Texture2D, Sprite, Font and Mesh:
// named state holders; Resources.Load makes blank ones of those with a parameterless constructor.
using System.Collections.Generic;

namespace UnityEngine {
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Shader : Object {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// The shader of that name (one instance per name).
        public static Shader Find(string name) {
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s) || s == null) {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object {
        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader) {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        /// A copy of source.
        public Material(Material source) {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
        }
    }

    public class Texture : Object {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true) {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY) {}

        /// No pixels are kept here, so the encoded image is empty.
        public byte[] EncodeToJPG() { return new byte[0]; }
    }

    public class Sprite : Object {}

    public class Font : Object {}

    public class Mesh : Object {}
}

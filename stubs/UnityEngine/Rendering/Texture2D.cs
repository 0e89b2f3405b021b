// Stand-in for the Unity engine's Texture2D: RGBA pixels in memory, a blank screen for ReadPixels, and a real PNG encoder.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        // RGBA bytes, row 0 at the bottom as in Unity.
        byte[] m_pixels;
        TextureFormat m_format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_format = textureFormat;
            Allocate(width, height);
        }

        void Allocate(int width, int height)
        {
            m_width = width < 0 ? 0 : width;
            m_height = height < 0 ? 0 : height;
            m_pixels = new byte[m_width * m_height * 4];
        }

        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            return true;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height)
                return;
            int i = (y * m_width + x) * 4;
            m_pixels[i] = ToByte(color.r);
            m_pixels[i + 1] = ToByte(color.g);
            m_pixels[i + 2] = ToByte(color.b);
            m_pixels[i + 3] = ToByte(color.a);
        }

        static byte ToByte(float v)
        {
            if (v <= 0f)
                return 0;
            if (v >= 1f)
                return 255;
            return (byte)(v * 255f + 0.5f);
        }

        // There is no screen: the region read is opaque black.

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            int w = (int)source.width;
            int h = (int)source.height;
            for (int y = destY; y < destY + h; y++)
            {
                for (int x = destX; x < destX + w; x++)
                    SetPixel(x, y, new Color(0f, 0f, 0f, 1f));
            }
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            return PngCodec.Encode(m_width, m_height, m_pixels);
        }

        // Takes the size from the PNG header; the pixels stay blank.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!PngCodec.ReadSize(data, out w, out h))
                return false;
            Allocate(w, h);
            return true;
        }
    }
}

// Stand-in for the Unity engine's Shader: just a name.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        Shader() { }

        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }
}

// Stand-in for the Unity engine's LayerMask: a bit mask of layers, with the project's layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        // The built-in layers and the ones the game's code names.
        static readonly string[] s_layerNames = CreateNames();

        static string[] CreateNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "StaticObject";
            return names;
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_layerNames.Length; i++)
            {
                if (s_layerNames[i] != null && s_layerNames[i] == layerName)
                    return i;
            }
            return -1;
        }
    }
}

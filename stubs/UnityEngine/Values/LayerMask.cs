// Stand-in for UnityEngine.LayerMask: a bit mask of layers, with the layer names the project uses.
using System;

namespace UnityEngine
{
    public partial struct LayerMask
    {
        // Unity's built-in layers plus the game's (10 = NPC / generated avatars, 11 = gaze targets, 12 = hidden status bars).
        private static readonly string[] s_LayerNames = new string[32];

        static LayerMask()
        {
            s_LayerNames[0] = "Default";
            s_LayerNames[1] = "TransparentFX";
            s_LayerNames[2] = "Ignore Raycast";
            s_LayerNames[4] = "Water";
            s_LayerNames[5] = "UI";
            s_LayerNames[10] = "NPC";
        }

        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= 32) return "";
            return s_LayerNames[layer] ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (s_LayerNames[i] == layerName) return i;
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}

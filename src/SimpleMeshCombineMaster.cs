/*
 * Component holding one inspector flag, generateLightmapUV, which defaults to false.
 */
using UnityEngine;

public class SimpleMeshCombineMaster : MonoBehaviour {

    public bool generateLightmapUV = false;

   public SimpleMeshCombineMaster()
    {

    }
}

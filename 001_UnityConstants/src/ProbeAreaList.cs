/*
 * Asset holding the materials whose cubemap texture the area managers swap.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProbeAreaList : ScriptableObject {

    public List<Material> list;

}

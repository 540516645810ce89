/*
 * Switches the reflection cubemap for probe areas. SetProbeArea finds the first entry that matches
 * both IDs and loads its cubemap from Resources. It sets that cubemap as "_Cube" on every material
 * in materialsList and unloads the previous cubemap when it changes. Awake registers this object
 * as the Singleton instance that other code reaches.
 */
using UnityEngine;
using System.Collections.Generic;
using BitStrap;
using TalteBex;

public class ProbeAreaManager : CacheBehaviour {

    public ProbeAreaList materialsList;
    public List<ProbeAreaData> area = new List<ProbeAreaData>();
    ProbeAreaData currentArea;

    Cubemap currentCubemap;
    Cubemap cacheCubemap;

    public void Awake() {
        Singleton<ProbeAreaManager>.Instance = this;
    }

    public void SetProbeArea(int _sequenceID, int _playerNodeID) {
        foreach (var item in area.Each()) {
            if (item.IsEqual(_sequenceID, _playerNodeID)) {

                currentCubemap = item.LoadCubeMapFromPath();
                SetCubeMapMaterials(currentCubemap);

                // The materials already point at the new cubemap, so the old one can be unloaded;
                // before the first match there is no previous area and this is skipped.
                if (currentArea != null && currentCubemap != cacheCubemap) {
                    UnloadCacheCubemap();
                }

                currentArea = item;
                cacheCubemap = currentCubemap;

                break;
            }
        }
    }

    void UnloadCacheCubemap() {
        Resources.UnloadAsset(cacheCubemap);
    }

    void SetCubeMapMaterials(Cubemap _cubemap) {
        foreach (var item in materialsList.list.Each()) {
            item.SetTexture("_Cube", _cubemap);
        }
    }

}

[System.Serializable]
public class ProbeAreaData {

    public int sequenceID;
    public int playerNodeID;
    public Vector3 probeWorldPosition;
    public string cubemapPath;

    public bool IsEqual(int _sequenceID, int _playerNodeID) {
        return sequenceID == _sequenceID && playerNodeID == _playerNodeID;
    }

    public Cubemap LoadCubeMapFromPath() {
        return Resources.Load<Cubemap>(cubemapPath);
    }

}

/*
 * Switches scene areas. SetSceneArea finds the first entry that matches both IDs, turns off the
 * previous area's renderers and turns on the new area's. It then loads the area's cubemap and sets
 * it as "_Cube" on both material lists. The previous cubemap is unloaded when the new one is a
 * different asset. Awake registers the Singleton instance that SceneAreaProperty uses.
 */
using UnityEngine;
using System.Collections.Generic;
using BitStrap;
using TalteBex;

public class SceneAreaManager : CacheBehaviour {

    public ProbeAreaList fixedMaterialsList;
    public ProbeAreaList materialsList;
    public List<SceneAreaData> area = new List<SceneAreaData>();
    SceneAreaData currentArea;

    Cubemap currentCubemap;
    Cubemap cacheCubemap;

    void Awake() {
        Singleton<SceneAreaManager>.Instance = this;
    }

    public void SetSceneArea(int _sequenceID, int _playerNodeID) {
        foreach (var item in area.Each()) {
            if (item.IsEqual(_sequenceID, _playerNodeID)) {

                // When the same area is chosen again, its renderers are turned off here and then
                // back on just below.
                if (currentArea != null) {
                    currentArea.SetMeshStage(false);
                }

                if (item.meshs != null && item.meshs.Count > 0) {
                    item.SetMeshStage(true);
                }

                currentArea = item;
                currentCubemap = item.LoadCubeMapFromPath();
                SetCubeMapMaterials(currentCubemap);

                // currentArea was set just above, so this runs whenever the loaded cubemap differs
                // from the cached one, after both material lists have moved to the new one.
                if (currentArea != null && currentCubemap != cacheCubemap) {
                    UnloadCacheCubemap();
                }

                currentArea = item;
                cacheCubemap = currentCubemap;

                break;
            }
        }
    }

    void SetCubeMapMaterials(Cubemap _cubemap) {
        foreach (var item in fixedMaterialsList.list.Each()) {
            item.SetTexture("_Cube", _cubemap);
        }

        foreach (var item in materialsList.list.Each()) {
            item.SetTexture("_Cube", _cubemap);
        }
    }

    void UnloadCacheCubemap() {
        Resources.UnloadAsset(cacheCubemap);
    }

}

[System.Serializable]
public class SceneAreaData {

    public int sequenceID;
    public int playerNodeID;
    public string cubemapPath;
    public List<Renderer> meshs;

    public bool IsEqual(int _sequenceID, int _playerNodeID) {
        return sequenceID == _sequenceID && playerNodeID == _playerNodeID;
    }

    public void SetMeshStage(bool _enable) {
        foreach (var item in meshs.Each()) {
            item.enabled = _enable;
        }
    }

    public Cubemap LoadCubeMapFromPath() {
        return Resources.Load<Cubemap>(cubemapPath);
    }

}

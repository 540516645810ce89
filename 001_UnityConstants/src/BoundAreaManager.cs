/*
 * Each frame, tests the player's bounds against every area with LuviTools.EncapsulatedBound. It
 * loads the area's scene additively on a change to inside and unloads it on a change to outside.
 * Because of the IsActive flag, each entry or exit triggers one call, not one per frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TalteBex;

public class BoundAreaManager : TalteBex.CacheBehaviour
{
	public List<BoundArea> list;
	public BoundArea player;
	
	private int index;
	
	private void Update()
	{
		for(int i = 0; i < list.Count; i++)
		{
			if(LuviTools.EncapsulatedBound(player.boundArea, list[i].boundArea))
			{
				if(list[i].IsActive == false) {
					list[i].IsActive = true;
					LoadSceneName(list[i].boundName);
				}
			}
			else
			{
				if(list[i].IsActive == true) {
					list[i].IsActive = false;
					UnloadSceneName(list[i].boundName);
				}
			}
		}
	}
	
	private void LoadSceneName(string _sceneName)
	{
		SceneManager.LoadScene(_sceneName, LoadSceneMode.Additive);
	}
	
	private void UnloadSceneName(string _sceneName)
	{
		SceneManager.UnloadScene(_sceneName);
	}
}

/*
 * Sets the global fog color from a tracked transform's height by blending between colors assigned
 * to depth stops. Start requires two stops, can sort them, and finds the pair that brackets the
 * height. Update finds the pair again only when the height leaves it, then blends between the two
 * colors.
 */
using System.Collections.Generic;
using UnityEngine;
using BitStrap;

public class FogController : TalteBex.CacheBehaviour
{
	////////////////////////////////////
	//	INSPECTOR VARIABLES
	////////////////////////////////////

	[SerializeField]
	private bool isSort;
	[SerializeField]
	private List<FogDepthSetting> settings;
	[SerializeField]
	private Transform mainRenderer;

	////////////////////////////////////
	//	RUNTIME VARIABLES
	////////////////////////////////////

	private FogDepthSetting minSetting;
	private FogDepthSetting maxSetting;
	private float lerp;

	////////////////////////////////////
	//	EVENT METHODS
	////////////////////////////////////

	void Awake()
	{
		TalteBex.Singleton<FogController>.Instance = this;
	}

	[Button]
	void Sort()
	{
		settings.Sort((a, b) => {
			if (a.depth < b.depth)
				return -1;
			else if (a.depth > b.depth)
				return 1;
			return 0;
		});
	}

	void Start()
	{
		if (settings.Count < 2)
			throw new System.InvalidOperationException("Fog settings is lower than 2");

		if (isSort)
			Sort();

		CalculateDepth(mainRenderer.position.y);
	}

	void SetRenderTarget(Transform _target)
	{
		mainRenderer = _target;
	}

	void Update()
	{
		// The bracket is [min, max). At either end both fields hold the same setting, so the range
		// is empty and the search runs again every frame.
		if (mainRenderer.position.y < minSetting.depth || mainRenderer.position.y >= maxSetting.depth)
			CalculateDepth(mainRenderer.position.y);

		// Example: stops at 0 and 10 with height 7.5 give lerp 0.25, so the color is three
		// quarters maxSetting's color and one quarter minSetting's.
		lerp = (maxSetting.depth - mainRenderer.position.y) / (maxSetting.depth - minSetting.depth);
		RenderSettings.fogColor = Color.Lerp(maxSetting.color, minSetting.color, lerp);
	}

	void CalculateDepth(float _depth)
	{
		// Expects the list in ascending depth order. If no case below matches, the previous pair
		// is kept.
		for (int i = 0; i < settings.Count - 1; i++)
		{
			if (_depth >= settings[i].depth && _depth < settings[i + 1].depth)
			{
				minSetting = settings[i];
				maxSetting = settings[i + 1];
				return;
			}
		}
		if (_depth < settings[0].depth && _depth < settings[1].depth)
		{
			minSetting = settings[0];
			maxSetting = settings[0];
			return;
		}
		else if (_depth >= settings[settings.Count - 2].depth && _depth >= settings[settings.Count - 1].depth)
		{
			minSetting = settings[settings.Count - 1];
			maxSetting = settings[settings.Count - 1];
			return;
		}
	}

	////////////////////////////////////
	//	OTHER CLASSES
	////////////////////////////////////

	[System.Serializable]
	public class FogDepthSetting {
		public float depth;
		public Color color;

		public override string ToString()
		{
			return "depth: " + depth;
		}
	}
}

/*
 * Places a floating text label in world space near a point or an object, scaled by its distance
 * from the player and turned about the vertical axis only. The position overload places the label
 * once and disables Update. The Transform overload caches the target and the player position so
 * that Update keeps following the target every frame. Show activates the root and plays the typing
 * animation on typo.
 */
using UnityEngine;
using TalteBex;

public class GameInterfaceOverlayText : GameInterface
{
	[SerializeField]	private GameObject				root;
	[SerializeField]	private Transform				rootTransform;
	[SerializeField]	private TextAnimationTypo		typo;
	[SerializeField]	private float					size;
	private	Vector3										offset;
	private	Vector3										cachePlayer;
	private	Transform									cacheTrans;

	public static GameInterfaceOverlayText Instance { get { return Singleton<GameInterfaceOverlayText>.Instance; } }

	private void Awake()
	{
		Singleton<GameInterfaceOverlayText>.Instance = this;
	}

	public void SetText(Vector3 _player, Vector3 _position, Vector3 _offset, string _text)
	{
		this.enabled = false;
		offset = _offset;
		rootTransform.position = _position + _offset;
		// Scale grows with distance so the label keeps a similar on-screen size. For example, size
		// 0.02 at 10 units gives a scale of 0.2.
		rootTransform.localScale = Vector3.one * size * Vector3.Distance(_player, _position);
		rootTransform.rotation = LookRotationWithoutX(_position - _player);
		typo.valueText = _text;
	}

	public void SetText(Vector3 _player, Transform _transform, Vector3 _offset, string _text)
	{
		this.enabled = true;
		offset = _offset;
		cachePlayer = _player;
		cacheTrans = _transform;
		rootTransform.position = _transform.position + _offset;
		rootTransform.localScale = Vector3.one * size * Vector3.Distance(_player, _transform.position);
		rootTransform.rotation = LookRotationWithoutX(_transform.position - _player);
		typo.valueText = _text;
	}

	public void Show()
	{
		root.SetActive(true);
		typo.Play();
	}

	public void Hide()
	{
		root.SetActive(false);
	}

	private void Update()
	{
		// Stops following once the tracked object has been destroyed or was never set.
		if(cacheTrans == null)
		{
			this.enabled = false;
			return;
		}
		rootTransform.position = cacheTrans.position + offset;
		rootTransform.localScale = Vector3.one * size * Vector3.Distance(cachePlayer, cacheTrans.position);
		rootTransform.rotation = LookRotationWithoutX(cacheTrans.position - cachePlayer);
	}

	private Quaternion LookRotationWithoutX(Vector3 forward)
	{
		// Zeroing the x angle removes pitch, so the label stays upright even when the target is
		// above or below the player.
		Vector3 euler = Quaternion.LookRotation(forward, Vector3.up).eulerAngles;
		euler.x = 0.0f;
		return Quaternion.Euler(euler);
	}
}

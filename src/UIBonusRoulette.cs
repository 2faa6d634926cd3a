/*
 * A weighted bonus roulette. Initialize creates one item per configured bonus and sums their
 * weights; it must run before Show. Show fills the items and pauses game time. The first BEGAN
 * input then starts DoRoll, which picks a weighted index, flickers the marker over random items,
 * lands on the pick and selects it. DoRoll then waits, hides the roulette and restores timeScale
 * to 1.
 */
using UnityEngine;
using System.Collections;

public class UIBonusRoulette : MonoBehaviour
{
	public UIBonusItem itemPrefab;
	public Transform itemParent;
	public Transform marker;
	protected LevelManager _manager;
	protected UIBonusItem[] _items;
	protected float _total;
	protected bool _rolled;

	public bool shown
	{
		get
		{
			return gameObject.activeSelf;
		}
	}

	public void Initialize(LevelManager m)
	{
		_manager = m;
		_items = new UIBonusItem[_manager.bonusSettings.items.Length];

		for(int i = 0; i < _items.Length; i++)
		{
			_items[i] = Instantiate<UIBonusItem>(itemPrefab);
			var t = _items[i].transform;
			t.SetParent(itemParent, false);
			Vector3 p = t.localPosition;
			p.z = 0f;
			t.localPosition = p;
			_total += _manager.bonusSettings.items[i].weight;
		}

		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		marker.gameObject.SetActive(false);
		var datas = _manager.bonusSettings.GetData(_manager);
		// The data array is indexed into _items, so it must not be longer than the item count.
		for(int i = 0; i < datas.Length; i++)
		{
			_items[i].SetData(datas[i]);
		}
		Time.timeScale = 0f;
		_rolled = false;
	}

	public void UpdateInput()
	{
		if(_rolled)
		{
			return;
		}

		if(InputManager.inputs[0].inputPhase != InputPhase.BEGAN)
		{
			return;
		}

		_rolled = true;
		StartCoroutine(DoRoll());
	}

	protected IEnumerator DoRoll()
	{
		marker.gameObject.SetActive(true);
		float time = 0f;
		// Weighted pick example: with weights 1 and 3 the total is 4. A roll of 2.5 becomes 1.5
		// after the first weight and -1.5 after the second, which selects index 1.
		float roll = Random.Range(0f, _total);
		int ind = 0;

		for(int i = 0; i < _manager.bonusSettings.items.Length; i++)
		{
			roll -= _manager.bonusSettings.items[i].weight;
			if(roll <= 0f)
			{
				ind = i;
				break;
			}
		}

		var wait = 0.025f;
		// Flash i waits 0.025 × i seconds. Over 15 flashes that adds up to about 2.6 seconds, with
		// each flash slower than the last.
		for(int i = 0; i < 15; i++)
		{
			int spot = Random.Range(0, _items.Length);
			_items[spot].PlaceMarker(marker);
			time = 0f;
			while(time < wait * i)
			{
				// Unscaled time is used because Show set timeScale to 0.
				time += Time.unscaledDeltaTime;
				yield return 0;
			}
		}

		_items[ind].PlaceMarker(marker);
		_items[ind].Select(_manager);

		time = 0f;
		while(time < 2.5f)
		{
			time += Time.unscaledDeltaTime;
			yield return 0;
		}

		gameObject.SetActive(false);

		Time.timeScale = 1f;
	}
}

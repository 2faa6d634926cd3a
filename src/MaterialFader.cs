/*
 * Drives one float property on a set of materials: the constructor starts it at 0, SetValue writes
 * a level to every material, and each Update lowers it toward 0 at one unit per duration seconds.
 */
using UnityEngine;

public class MaterialFader
{
	protected Material[] _materials;
	protected string _property;
	protected float _duration;
	protected float _value;

	public MaterialFader(Material[] materials, string property, float duration)
	{
		_materials = materials;
		_property = property;
		_duration = duration;
		SetValue(0f);
	}

	public void SetValue(float value)
	{
		_value = value;
		for (int i = 0; i < _materials.Length; i++)
		{
			_materials[i].SetFloat(_property, value);
		}
	}

	public void Update()
	{
		if (_value > 0f)
		{
			SetValue(Mathf.Max(0f, _value - Time.deltaTime / _duration));
		}
	}
}

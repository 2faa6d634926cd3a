using System.IO;
using UnityEngine;

// A back wall of width x height cells centred on its position; its data adds width and height (bytes).
public class Wall : SaveableObject
{
	public int width { get; protected set; }
	public int height { get; protected set; }

	protected override void Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);
		width = reader.ReadByte();
		height = reader.ReadByte();
		transform.localScale = new Vector3(width, height, 1f);
	}
}

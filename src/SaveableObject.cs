using UnityEngine;
using System.IO;

// A level object made from a construct prefab. Its data in the level file: position x, y, z and rotation about z
// (floats), then what the kind adds. size is the byte count of the data; bytes a kind does not read are skipped.
public class SaveableObject : MonoBehaviour
{
	public void DeserializeData(BinaryReader reader, int size)
	{
		long end = reader.BaseStream.Position + size;
		Deserialize(reader);
		reader.BaseStream.Position = end;
	}

	protected virtual void Deserialize(BinaryReader reader)
	{
		transform.position = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
		transform.eulerAngles = new Vector3(0f, 0f, reader.ReadSingle());
	}

	public virtual void OnDeserialized(SaveableObject[] objects)
	{
	}

	public virtual void OnPlay()
	{
	}
}

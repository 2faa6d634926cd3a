/// <summary>
/// A spawn cell chosen for selection, with its weight, its marker and whether it has been used.
/// </summary>
public struct SelectedSpawn
{
	public int index;
	public float weight;
	public SpawnMarker marker;
	public bool used;

	public SelectedSpawn(int i, float w, SpawnMarker m)
	{
		index = i;
		weight = w;
		marker = m;
		used = false;
	}
}

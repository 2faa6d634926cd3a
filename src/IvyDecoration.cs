/*
 * Scatters ivy quads along the level grid and builds them into one mesh on a new GameObject.
 * CreateData first marks qualifying cells in a per-column boolean map and counts them. Three
 * passes then use that count: four vertices per marked cell, two triangles per quad, and a
 * randomly chosen, optionally mirrored quarter of the texture per quad. Clear does nothing.
 */
using UnityEngine;

public class IvyDecoration : Decoration
{
    public Material grassMaterial;

    public override void CreateData(LevelManager manager)
    {
        Grid grid = manager.grid;
        // Indexed [column][row]. Every column gets an array, column 0 included, because the later
        // passes read each one.
        bool[][] spawnAreas = new bool[grid.width][];

        int validCount = 0;

        for (int i = 0; i < spawnAreas.Length; ++i)
        {
            spawnAreas[i] = new bool[grid.height];
            // Column 0 is never marked, since the checks need a column to its left.
            if (i == 0)
                continue;

            for (int j = 1; j < spawnAreas[i].Length - 1; ++j)
            {
                // Skipping a cell whose left neighbour was marked keeps two quads from sitting
                // side by side in one row.
                if (spawnAreas[i - 1][j])
                    continue;

                if (grid[new GridPoint(i, j)] == GridPointValue.EMPTY)
                    continue;

                // A marked cell needs non-empty cells on both sides and an empty cell at row j+1.
                // The last column has no right neighbour, so it is rejected before that lookup. A
                // coin flip then keeps about half of the cells that qualify.
                if (i == spawnAreas.Length - 1)
                    continue;

                if (grid[new GridPoint(i - 1, j)] == GridPointValue.EMPTY)
                    continue;

                if (grid[new GridPoint(i + 1, j)] == GridPointValue.EMPTY)
                    continue;

                if (grid[new GridPoint(i, j + 1)] != GridPointValue.EMPTY)
                    continue;

                if (Random.Range(0, 2) == 0)
                    continue;

                spawnAreas[i][j] = true;
                validCount += 1;
            }
        }

        // The second pass visits cells in the same order as the first, so currentQuad ends equal
        // to validCount.
        Vector3[] vertices = new Vector3[validCount * 4];
        int currentQuad = 0;
        for (int i = 0; i < spawnAreas.Length; ++i)
        {
            for (int j = 0; j < spawnAreas[i].Length; ++j)
            {
                if (!spawnAreas[i][j])
                    continue;

                Vector3 v = GridUtils.PositionAtPoint(grid.width, grid.height, new GridPoint(i, j), 1f) + new Vector3(0f, 0.55f, -9f);
                // The quad hangs down from the cell's anchor. For size 4, halfSize is 2 and the
                // corners sit at x -2..2 and y -4..0 relative to v.
                float size = Random.Range(3.5f, 5.5f);
                float halfSize = size * 0.5f;
                int t = currentQuad * 4;
                vertices[t] = v + new Vector3(-halfSize, -size, 0f);
                vertices[t + 1] = v + new Vector3(halfSize, -size, 0f);
                vertices[t + 2] = v + new Vector3(-halfSize, 0f, 0f);
                vertices[t + 3] = v + new Vector3(halfSize, 0f, 0f);

                currentQuad += 1;
            }
        }

        int[] triangles = new int[6 * validCount];
        // Each quad's vertices v..v+3 are bottom-left, bottom-right, top-left and top-right.
        // Triangles (v, v+2, v+3) and (v, v+3, v+1) cover it.
        for (int i = 0; i < validCount; ++i)
        {
            int t = i * 6;
            int v = i * 4;

            triangles[t] = v;
            triangles[t + 1] = v + 2;
            triangles[t + 2] = v + 3;
            triangles[t + 3] = v;
            triangles[t + 4] = v + 3;
            triangles[t + 5] = v + 1;
        }

        Vector2[] uvs = new Vector2[vertices.Length];
        for (int i = 0; i < validCount; ++i)
        {
            bool flipped = Random.Range(0, 2) == 0;
            int t = i * 4;
            // The offset picks one of four 0.5 by 0.5 texture quarters. Flipping swaps the u
            // values to mirror it, and the 0.49 top keeps v just inside the chosen quarter.
            Vector2 quarterOffset = new Vector2(Random.Range(0, 2) == 0 ? 0f : 0.5f, Random.Range(0, 2) == 0 ? 0f : 0.5f);
            uvs[t] = new Vector2(flipped ? 0f : 0.5f, 0f) + quarterOffset;
            uvs[t + 1] = new Vector2(flipped ? 0.5f : 0f, 0f) + quarterOffset;
            uvs[t + 2] = new Vector2(flipped ? 0f : 0.5f, 0.49f) + quarterOffset;
            uvs[t + 3] = new Vector2(flipped ? 0.5f : 0f, 0.49f) + quarterOffset;
        }

        Mesh mesh = new Mesh();
        // Vertices are assigned before triangles so the indices refer to vertices that already
        // exist.
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uvs;
        mesh.RecalculateBounds();

        GameObject instance = new GameObject("foliage");
        instance.AddComponent<MeshFilter>().sharedMesh = mesh;
        instance.AddComponent<MeshRenderer>().sharedMaterial = grassMaterial;

        Debug.Log("created");
    }

    public override void Clear()
    {
    }
}

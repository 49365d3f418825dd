/*
 * Holds a 5 by 5 grid of navigation buttons. SetupReferences links each filled cell to its up,
 * down, left and right neighbours, wrapping around at the edges.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class NavReferencesEditor : SerializedMonoBehaviour
{
    [TableMatrix(HorizontalTitle = "Square Celled Matrix", SquareCells = true)]
    [ShowInInspector]
    public NavItemButton[,] navMatrix = new NavItemButton[5, 5];
    [SerializeField]
    public Vector2 startPosition = Vector2.zero;

    public void SetupReferences()
    {
        int Matrixwidth = navMatrix.GetLength(0);
        int MatrixHeight = navMatrix.GetLength(1);

        // Width is the first index and height the second, so i runs along x and j along y.
        foreach (int i in EvlatiaExtensions.To(0, Matrixwidth, 1))
        {
            foreach (int j in EvlatiaExtensions.To(0, MatrixHeight, 1) )
            {
                NavItemButton data = navMatrix[i, j];
                if (data != null)
                {
                    data.navigationReferences = new NavReferences();
                    // Mathf.Repeat wraps the index: with height 5, j = 0 gives Repeat(-1, 5) = 4.
                    // A neighbour can be null where a cell is empty.
                    data.navigationReferences.up = navMatrix[i, (int)Mathf.Repeat(j - 1, MatrixHeight)];
                    data.navigationReferences.down = navMatrix[i, (int)Mathf.Repeat(j + 1, MatrixHeight)];
                    data.navigationReferences.left = navMatrix[(int)Mathf.Repeat(i - 1, Matrixwidth), j];
                    data.navigationReferences.right = navMatrix[(int)Mathf.Repeat(i + 1, Matrixwidth), j];
                }
            }
        }
    }

    /// <summary>
    /// The float coordinates are truncated to ints. Values outside 0 to 4 throw
    /// IndexOutOfRangeException.
    /// </summary>
    public NavItemButton GetStartPosition()
    {
        return navMatrix[(int)startPosition.x, (int)startPosition.y];
    }
}

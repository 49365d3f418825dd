/*
 * Builds a cable as a chain of prefab pieces under this object, starting from the child ESW_Case.
 * BuildPiece creates the chosen prefab at the current Origin transform and parents it here. That
 * piece's own Origin then becomes the next attach point. The rotate methods turn the last piece,
 * the first piece or the case. DestroyAll removes every child except the first and resets the
 * chain.
 */
using UnityEngine;

public class ElectricCableBuilderRalbeZa : MonoBehaviour
{
    [Header("----NO TOCAR----")]
    [SerializeField]
    GameObject[] pieces;

    Transform origin, lastPiece;
    bool isElbow, isAStraighPiece, isFirstPiece;

    public void BuildPiece(string type)
    {
        if (origin == null && lastPiece == null)
        {
            lastPiece = transform.Find("ESW_Case");
            origin = lastPiece.transform.Find("Origin");
            isFirstPiece = true;
        }
        else
        {
            isFirstPiece = false;
        }

        // Maps the type label to a prefab index: 1/4 to 4/4 give 0 to 3 and Elbow gives 4; any
        // other label stays at 0, the 1/4 piece.
        int num = 0;
        isElbow = false;
        switch (type)
        {
            case "1/4":
                num = 0;
                break;
            case "2/4":
                num = 1;
                break;
            case "3/4":
                num = 2;
                break;
            case "4/4":
                num = 3;
                break;
            case "Elbow":
                num = 4;
                isElbow = true;
                break;
        }
        GameObject _buildPiece = Instantiate(pieces[num], origin.position, origin.rotation);
        _buildPiece.transform.parent = transform;
        lastPiece = _buildPiece.transform;
        // Each prefab needs a child named Origin, or the next build has no attach point.
        origin = _buildPiece.transform.Find("Origin");
        _buildPiece.name = "Piece";
    }

    public void BuildElbow(string type)
    {
        if (!isElbow)
        {
            Debug.LogWarning(" NO ELBOW TO ROTATE ");
        }
        if (isElbow)
        {
            // Any label other than Elbow Left turns the elbow -90 degrees about Y.
            Vector3 buildRotation = type == "Elbow Left" ? new Vector3(0, 90, 0) : new Vector3(0, -90, 0);
            lastPiece.Rotate(buildRotation);
        }
    }

    public void FixRotation(string type)
    {
        if (origin != null && lastPiece != null && !isElbow)
        {
            Vector3 buildRotation = type == "Left" ? new Vector3(0, 90, 0) : new Vector3(0, -90, 0);
            lastPiece.Rotate(buildRotation);
        }
        else
        {
            Debug.LogWarning(" NOTHING TO ROTATE ");
        }
    }

    public void RotateFist(string type)
    {
        if (isFirstPiece)
        {
            Vector3 buildRotation = type == "Left" ? new Vector3(0, 0, 90) : new Vector3(0, 0, -90);
            lastPiece.Rotate(buildRotation);
        }
        else
        {
            Debug.LogWarning(" NOTHING TO ROTATE ");
        }
    }

    public void RotateOutlet(string type)
    {
        Transform outlet = transform.Find("ESW_Case");
        Vector3 buildRotation = type == "Left" ? new Vector3(0, 0, 90) : new Vector3(0, 0, -90);
        outlet.Rotate(buildRotation);
    }

    public void DestroyAll()
    {
        // Counting down keeps the remaining child indices valid while children are removed, and
        // stopping at i > 1 spares child 0.
        for (int i = gameObject.transform.childCount; i > 1; i--) DestroyImmediate(gameObject.transform.GetChild(i - 1).gameObject);
        origin = null;
        lastPiece = null;
        isFirstPiece = false;
        isElbow = false;
    }
}

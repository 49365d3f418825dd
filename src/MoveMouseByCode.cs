using UnityEngine;

public class MoveMouseByCode : MonoBehaviour
{

    /// <summary>
    /// Starts at -1 so the first Space press selects index 0.
    /// </summary>
    int pos = -1;

    static float Max = 0.9f;
    static float Min = 0.1f;

    /// <summary>
    /// Corners inset by 0.1 from each edge, visited in this order.
    /// </summary>
    Vector2[] screenPos = new Vector2[]
    {
        new Vector2(Min,Max),
        new Vector2(Max,Max),
        new Vector2(Max,Min),
        new Vector2(Min,Min)
    }; 

    // Start is called before the first frame update
    void Start()
    {     
    }
 
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            pos++;

            if(pos >= 4)
            {
                pos = 0;
            }

            Win32.SetCursorOnWindowPos(screenPos[pos]);
        }      
        
    }
}

/*
 * Scrolls the renderer's main texture offset each frame along X, Y or both while animate is set,
 * at a step scaled from speed and frame time.
 */
using UnityEngine;

public class AnimatedTextureTile : MonoBehaviour
{
    enum TileToChange { X, Y, XY}
    [SerializeField]
    TileToChange tileToChange;

    public bool animate;
    Renderer rendmat;
    public float speed;
    float matOffset;
    float maxValue;
    void Start()
    {
        rendmat = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (animate)
        {
            maxValue = speed * 10;
            matOffset = speed * 0.001f * Time.deltaTime;
            // The step only reaches the cap of speed*10 when deltaTime is 10000 seconds or more,
            // or when speed is 0. For example, speed 2 at 60 fps gives a step of about 0.000033
            // against a cap of 20.
            matOffset = Mathf.Abs(matOffset) >= Mathf.Abs(maxValue) ? 0 : matOffset;
            float _x = 0;
            float _y = 0;
            if (tileToChange == TileToChange.X || tileToChange == TileToChange.XY)
            {
                _x = matOffset;
            }
            if (tileToChange == TileToChange.Y || tileToChange == TileToChange.XY)
            {
                _y = matOffset;
            }
            // Reading material gives this renderer its own material instance, so the scroll does
            // not spread to other objects that share the asset.
            rendmat.material.mainTextureOffset += new Vector2(_x, _y);
        }
    }
}

/*
 * Animates TV-style static by cycling the renderer's main texture through pre-generated
 * black-and-white noise textures. The textures are built once in Start, and Update swaps in the
 * next one every few frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticEffect : MonoBehaviour
{
    public int width = 256;
    public int height = 256;
    public int framesBeforeChange = 5;
    public int noiseQuantity = 10; 

    private int m_counter;
    private List<Texture2D> m_noiseTexts = new List<Texture2D>();
    private int currentIndex;
    private Renderer m_renderer;

    // Start is called before the first frame update
    void Start()
    {
        m_renderer = GetComponent<Renderer>();

        CreateNoiseArray();
    }

    // Update is called once per frame
    void Update()
    {
        m_counter++;

        // Fires when the counter exceeds the limit, so the default of 5 swaps on every sixth
        // frame.
        if (m_counter > framesBeforeChange)
        {
            m_counter = 0;
            AssignNewTexture();
        }
    }
    void CreateNoiseArray()
    {
        for (int i = 0; i < noiseQuantity; i++)
        {
            m_noiseTexts.Add(GenerateTexture());
        }
    }
    void AssignNewTexture()
    {
        // Incremented before use, so the first texture shown is index 1 whenever more than one
        // exists.
        currentIndex++;
    
        if(currentIndex >= m_noiseTexts.Count)
        {
            currentIndex = 0;
        }
        // Reading Renderer.material gives this renderer its own material instance, so other
        // objects sharing the material are unaffected.
        m_renderer.material.mainTexture = m_noiseTexts[currentIndex];
    }

    private Texture2D GenerateTexture()
    {
         Texture2D texture = new Texture2D(width,height, TextureFormat.RGB24, false);

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                Color color = CalculateColor(x, y);
                texture.SetPixel(x, y, color);
            }
        }

        // Apply uploads the SetPixel changes to the GPU. Without it the texture would not show
        // them.
        texture.Apply();

        return texture;
    }

    private Color CalculateColor(int x, int y)
    {
        // The integer overload excludes the upper bound, so each pixel is black or white with
        // equal odds, regardless of x and y.
        if(Random.Range(0,2)==0)
        {
            return Color.black;
        }
        else
        {
            return Color.white;

        }
    }
}

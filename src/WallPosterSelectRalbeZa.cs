/*
 * Changes a poster's material and adjusts its scale and rotation. ChangePoster applies
 * TheMaterials[index] to the first Renderer found by GetComponentInChildren, GetElementList copies
 * the material names into textElements, and the remaining methods act on a Transform from
 * GetComponentInChildren.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallPosterSelectRalbeZa : MonoBehaviour
{
    /// <summary>
    /// cual de los materiales se va a mostrar si es que hay tipo switch
    /// </summary>
    [HideInInspector] public int index;

    [Header("INGRESAR ACA LOS MATERIALES Y NOMBRES POR CARTEL")]
    [Tooltip("Arrastrar materiales, por ahora solo funciona para el primer mesh de la gerarquia ")]
    public Material[] TheMaterials;
    [HideInInspector] public string[] textElements = new string[] { "NO", "TEXTURES " , "HERE" }; 

    public void ChangePoster() 
    {
        // index is not range-checked here, so it must lie within TheMaterials.
        GetComponentInChildren<Renderer>().material = TheMaterials[index];
    }

    public void GetElementList()
    {
        // Runs only when both arrays are non-null, then replaces textElements with one name per
        // material; two materials give two names.
        if (textElements != null && TheMaterials != null)
        {
            List<string> newList = new List<string>();
            for (int i = 0; i < TheMaterials.Length; i++)
            {
                newList.Add(TheMaterials[i].name);
            }
            textElements = newList.ToArray();
        }
    }

    public void scaleFuck(bool enlarge)
    {
        // GetComponentInChildren checks this object first, and every object has a Transform, so tr
        // is this object's own transform.
        Transform tr = GetComponentInChildren<Transform>();
        float newScale;
        // Scales uniformly from the X scale, multiplying or dividing by 1.5: 1 becomes 1.5, then
        // 2.25. Different Y and Z values are overwritten.
        if (enlarge) { newScale = tr.localScale.x * 1.5f; }
        else { newScale = tr.localScale.x / 1.5f; }
        tr.localScale = new Vector3(newScale, newScale, newScale);
    }
    public void scaleFuck()
    {
        Transform tr = GetComponentInChildren<Transform>();
        // Resets the scale to 1 on every axis.
        tr.localScale = new Vector3(1, 1, 1);
    }
    public void FUCKINROTATE(bool left)
    {
        Transform tr = GetComponentInChildren<Transform>();
        float angle;
        if (left) { angle = -90f; } else { angle = 90f; }
        // A quarter turn about local Z: -90° when left is true, otherwise +90°.
        tr.Rotate(0,0,angle);
    }
}

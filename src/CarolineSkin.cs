/*
 * A serializable pairing of a skin identifier with the list of mesh objects that belong to it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class CarolineSkin
{
    public CarolineSkinsEnum id;
    public List<GameObject> meshes;
}

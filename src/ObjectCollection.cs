/*
 * Asset holding a list of GameObject references, creatable from the editor's Create menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ObjectCollection", menuName = "Object Collection")]
public class ObjectCollection : ScriptableObject
{
    public List<GameObject> objects = new List<GameObject>();
}

/*
 * A ScriptableObject asset that lists court floor prefabs, skybox materials and prop prefabs;
 * CourtManager picks floors and props from it by level.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CourtDefinition", menuName = "Data/Court Definition")]
public class CourtDefintion : ScriptableObject
{
    public List<GameObject> _courtFloors = new List<GameObject>();
    public List<Material> _skyBoxes = new List<Material>();
    public List<GameObject> _props = new List<GameObject>();
}

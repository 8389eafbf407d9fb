/*
 * Holds an inspector-assigned list of prop GameObjects for other components to read.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropsContainer : MonoBehaviour
{
    public List<GameObject> props;
}

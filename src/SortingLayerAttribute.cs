/*
 * Empty marker attribute placed on SortingLayer.layerName.
 */
using UnityEngine;

internal class SortingLayerAttribute : PropertyAttribute {

}

/*
 * Applies a serialized sorting layer name and order to every Renderer on its object, through Awake
 * in play and through OnValidate with ExecuteInEditMode in the editor. The property setters store
 * the value and push it to all renderers, so setting either one at runtime updates them too.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour
{
    [SerializeField]
    [SortingLayer]
    private string layerName = "Default";

    [SerializeField]
    private int orderInLayer;

    private Renderer _renderer;

    void Awake()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    public string LayerName
    {
        get { return layerName; }
        set
        {
            layerName = value;
            foreach(Renderer r in GetComponents<Renderer>())
            {
                r.sortingLayerName = layerName;
            }
        }
    }

    public int OrderInLayer
    {
        get { return orderInLayer; }
        set
        {
            orderInLayer = value;
            foreach(Renderer r in GetComponents<Renderer>())
            {
                r.sortingOrder = orderInLayer;
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// Holds only a number set in the inspector.
/// </summary>
public class BtnTemps : MonoBehaviour
{
    public int nThisNum;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
